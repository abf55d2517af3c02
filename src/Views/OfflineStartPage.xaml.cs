using BrasaNix.Resources.Translations;

namespace BrasaNix.Views;

public partial class OfflineStartPage : BaseContentPage
{
    /// <summary>
    /// Page is built in XAML; its view model comes from ViewModelLocator auto-wiring.
    /// </summary>
    public OfflineStartPage()
    {
        // Must run first so XAML-declared elements exist before later setup.
        InitializeComponent();
        // Ensure the NavBar is not visible
        Shell.SetNavBarIsVisible(this, false);
    }
}
