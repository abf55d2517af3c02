/*
 * Page code-behind that hides the tab bar and opens the risk-level explanation route on a button
 * tap.
 */
using BrasaNix.Helpers;
using BrasaNix.Services;

namespace BrasaNix.Views;

public partial class MapForecastPage : BaseContentPage
{
    public MapForecastPage()
    {
        InitializeComponent ();

        Shell.SetTabBarIsVisible (this, false);
	}

    public async void OnButtonTapped (object sender, EventArgs e)
    {
        INavigationService navigationService = ViewModelLocator.Resolve<INavigationService>();
        // A null route constant becomes an empty string before navigating.
        await navigationService.NavigateToAsync( Constants.Routes.RiskLevelExplanation ?? "" );
    }
}
