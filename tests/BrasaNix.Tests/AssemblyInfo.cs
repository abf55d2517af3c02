// The MAUI statics (Application.Current, routes, the Essentials) are process-wide: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
