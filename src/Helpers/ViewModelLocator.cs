using BrasaNix.Services;
using Autofac;
using BrasaNix.ViewModels;

namespace BrasaNix.Helpers;

/// <summary>
/// Service locator for views: pages opt in through the attached AutoWireViewModel property and get
/// their binding context from the Autofac container.
/// </summary>
public static class ViewModelLocator
{
    private static IContainer? _container;

    public static readonly BindableProperty AutoWireViewModelProperty =
        BindableProperty.CreateAttached ("AutoWireViewModel", 
                                         typeof (bool), typeof (ViewModelLocator), 
                                         default (bool), propertyChanged: OnAutoWireViewModel);

    public static bool GetAutoWireViewModel(BindableObject bindable)
    {
        return (bool)bindable.GetValue (AutoWireViewModelProperty);
    }

    public static void SetAutoWireViewModel (BindableObject bindable, bool value)
    {
        bindable.SetValue (AutoWireViewModelProperty, value);
    }

    /// <summary>
    /// Must run before any page with AutoWireViewModel is created or Resolve is called; both
    /// dereference the container without a null check.
    /// </summary>
    public static void SetupServiceLocator (IContainer container)
    {
        _container = container;
    }

    public static T Resolve<T> () where T : notnull
    {
        return _container!.Resolve<T> ();
    }

    private static void OnAutoWireViewModel (BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            // The view model type is found by naming convention: "Views" becomes "ViewModels"
            // anywhere in the full type name, so a view and its view model must keep matching
            // names and namespaces.
            var viewModelName = bindable.GetType ().FullName!.Replace ("Views", "ViewModels", StringComparison.OrdinalIgnoreCase);
            var viewModelType = Type.GetType (viewModelName);

            // Only BaseContentPage instances are wired; other bindables, or views with no matching
            // view model type, are left untouched.
            if (bindable is not BaseContentPage view || viewModelType is null)
            {
                return;
            }

            var viewModel = _container!.Resolve (viewModelType);
            if (viewModel != null)
            {
                // Registers the Shell route for the main or map forecast page when one of the
                // listed view models is resolved; the first matching case wins.
                switch (true)
                {
                    case bool _ when string.Compare (viewModelName, "BrasaNix.ViewModels.MainPageViewModel", StringComparison.CurrentCulture) == 0 ||
                                     string.Compare (viewModelName, "BrasaNix.ViewModels.FirstInSwedenViewModel", StringComparison.CurrentCulture) == 0 ||
                                     string.Compare (viewModelName, "BrasaNix.ViewModels.FirstTimesInSwedenViewModel", StringComparison.CurrentCulture) == 0:
                    Routing.RegisterRoute(Constants.Routes.MainPage, typeof (Views.MainPage));
                    break;
                    case bool _ when string.Compare (viewModelName, "BrasaNix.ViewModels.MapForecastPageViewModel", StringComparison.CurrentCulture) == 0 ||
                                     string.Compare (viewModelName, "BrasaNix.ViewModels.FirstInSwedenViewModel", StringComparison.CurrentCulture) == 0 ||
                                     string.Compare (viewModelName, "BrasaNix.ViewModels.FirstTimesInSwedenViewModel", StringComparison.CurrentCulture) == 0:
                        Routing.RegisterRoute(Constants.Routes.MapForecast, typeof (Views.MapForecastPage));
                        break;
                }

                view.BindingContext = viewModel;
            }
        }
        catch (Exception exception)
        {
            Console.WriteLine ($"AutoWireViewModel exception {exception}");
        }
    }
}
