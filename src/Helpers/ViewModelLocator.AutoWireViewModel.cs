/*
 * Attaches a bindable property that gives a view a view model by naming convention. Setting the
 * property looks up the matching view-model type in the same assembly, resolves it from a shared
 * AppContainer, awaits its Initialize and then assigns it as the BindingContext. Resolve<T>
 * exposes the same container for direct lookups.
 */
using BrasaNix.AutoFacFiles;
using System.Reflection;

namespace BrasaNix.Helpers;

public static partial class ViewModelLocator
{
    private static readonly AppContainer Container;
    public static readonly BindableProperty AutoWireViewModelProperty =
        BindableProperty.CreateAttached("AutoWireViewModel", typeof(bool), typeof(ViewModelLocator), false, propertyChanged: OnAutoWireViewModelChanged);

    static ViewModelLocator()
    {
        Container = new AppContainer();
    }

    public static bool GetAutoWireViewModel(BindableObject bindable)
    {
        return (bool)bindable.GetValue(AutoWireViewModelProperty);
    }

    public static void SetAutoWireViewModel(BindableObject bindable, bool value)
    {
        bindable.SetValue(AutoWireViewModelProperty, value);
    }

    private static async void OnAutoWireViewModelChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if (bindable is not Element view)
            return;

        var viewType = view.GetType();
        // For example, BrasaNix.Views.MapView maps to BrasaNix.ViewModels.MapViewModel, and the
        // assembly name is added so Type.GetType can find it.
        var viewName = viewType.FullName.Replace(".Views.", ".ViewModels.");
        var viewAssemblyName = viewType.GetTypeInfo().Assembly.FullName;
        var viewModelName = $"{viewName}Model, {viewAssemblyName}";

        var viewModelType = Type.GetType(viewModelName);
        if (viewModelType == null)
            return;
        // Initialize runs before binding, so the view sees the view model already initialized. A
        // resolved object that is not a BaseViewModel leaves BindingContext null.
        var viewModel = Container.Resolve(viewModelType) as BaseViewModel;
        if (viewModel != null)
        {
            await viewModel.Initialize(null);
        }
        view.BindingContext = viewModel;
    }

    public static T Resolve<T>() where T : class
    {
        return Container.Resolve<T>();
    }
}
