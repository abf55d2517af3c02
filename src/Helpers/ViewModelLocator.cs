/*
 * Assigns each page a view model chosen by naming convention and resolved from a stored Autofac
 * container. SetupServiceLocator must run before any page is wired, because resolution
 * dereferences that container.
 */
using BrasaNix.Services;
using Autofac;
using IContainer = Autofac.IContainer;
using BrasaNix.ViewModels;

namespace BrasaNix.Helpers;

public static partial class ViewModelLocator
{
    private static IContainer? _container;

    public static void SetupServiceLocator (IContainer container)
    {
        _container = container;
    }

    private static void OnAutoWireViewModel (BindableObject bindable, object oldValue, object newValue)
    {
        try
        {
            // For example, "BrasaNix.Views.MapForecastPage" becomes
            // "BrasaNix.ViewModels.MapForecastPage"; every "Views" substring is replaced, in any
            // case.
            var viewModelName = bindable.GetType ().FullName!.Replace ("Views", "ViewModels", StringComparison.OrdinalIgnoreCase);
            var viewModelType = Type.GetType (viewModelName);

            if (bindable is not BaseContentPage view || viewModelType is null)
            {
                return;
            }

            var viewModel = _container!.Resolve (viewModelType);
            if (viewModel != null)
            {
                view.BindingContext = viewModel;
            }
        }
        catch (Exception exception)
        {
            // Failures, including an unset container, are logged and swallowed, so the page keeps
            // its current binding context.
            Console.WriteLine ($"AutoWireViewModel exception {exception}");
        }
    }
}
