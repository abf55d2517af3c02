/*
 * Exposes a map-favorites flag stored in preferences, defaulting to true, and binds the view to
 * itself so its XAML reads and writes it.
 */
namespace BrasaNix.Controls;

public partial class ShowFavoritesInMapView : ContentView
{
    public bool ShowFavoritesOnMap
    {
        get => Preferences.Get(PreferenceKey, true);
        set
        {
            // Equal values return early, avoiding a redundant preference write and change
            // notification.
            if (ShowFavoritesOnMap == value)
            {
                return;
            }
            Preferences.Set(PreferenceKey, value);
            OnPropertyChanged();
        }
    }

    private readonly string PreferenceKey = Constants.Preferences.ShowFavoritesOnMap;

    public ShowFavoritesInMapView()
    {
        InitializeComponent();
        BindingContext = this;
    }
}
