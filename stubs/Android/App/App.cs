// Stand-in for the Android API (Mono.Android, only on a device): the application (whose Context the app
// uses), activities and the attributes that declare a service in the manifest.
using Android.Content;

namespace Android.App;

public class Application : Context
{
    public static Context Context { get; } = new Application();
}

public class Activity : Context
{
    public Android.Views.View CurrentFocus { get; set; }

    public Android.Views.Window Window { get; } = new();
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ServiceAttribute : Attribute
{
    public bool Exported { get; set; }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class IntentFilterAttribute : Attribute
{
    public IntentFilterAttribute(string[] actions) => Actions = actions;

    public string[] Actions { get; }
}
