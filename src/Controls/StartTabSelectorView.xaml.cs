using System.Diagnostics.CodeAnalysis;
using BrasaNix.Navigation;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Controls;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class StartTabSelectorView
{
    /// <summary>
    /// The saved value is the chosen section's Route.
    /// </summary>
    static readonly string PreferenceKey = Constants.Preferences.StartTabRoute;

    public static readonly BindableProperty SelectedProperty = BindableProperty.Create(nameof(Selected), typeof(ShellSection), typeof(StartTabSelectorView), null, BindingMode.OneWay, propertyChanged: OnSelectedPropertyChanged);

    public StartTabSelectorView()
    {
        InitializeComponent();
        PopulatePicker();
    }

    static void OnSelectedPropertyChanged(BindableObject bindable, object? oldValue, object? newValue)
    {
        // A first assignment has a null old value. With no saved route it is the initial restore
        // and is not saved; with one, it is the restore of that route or a pick after a route that
        // matched no tab, and is saved.
        if (oldValue is null ? !Preferences.ContainsKey(PreferenceKey) : oldValue.Equals(newValue))
            return;

        if (newValue is ShellSection section)
            Preferences.Set(PreferenceKey, section.Route);
    }

    public ShellSection Selected
    {
        get => (ShellSection)GetValue(SelectedProperty);
        set => SetValue(SelectedProperty, value);
    }

    void PopulatePicker()
    {
        try
        {
            if (Application.Current?.MainPage is AppShell appShell &&
                appShell.CurrentItem is TabBar tabBar &&
                tabBar.Items.Any())
            {
                // The facts and more tabs are left out of the choices; the picker's SelectedItem
                // binding reads and writes Selected.
                picker.ItemsSource = tabBar.Items.Where(x => x.Route != Constants.Routes.FactsTab && x.Route != Constants.Routes.MoreTab).ToList();

                var startTabRoute = Preferences.Get(PreferenceKey, null);

                if (startTabRoute is not null)
                {
                    // A stored route that matches no tab leaves Selected null.
                    Selected = tabBar.Items.FirstOrDefault(x => x.Route == startTabRoute);
                }
                else
                {
                    // With no saved route the first tab is shown, even when that is one of the
                    // excluded tabs.
                    Selected = tabBar.Items.FirstOrDefault();
                }
            }
        }
        catch (Exception)
        {

        }

    }
}
