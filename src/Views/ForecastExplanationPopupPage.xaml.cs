/*
 * Code-behind for a popup whose button stores a modal flag in preferences, then navigates to the
 * risk-level explanation route through the resolved navigation service.
 */
using BrasaNix.Helpers;
using BrasaNix.Services;
using Microsoft.Maui.Storage;

namespace BrasaNix.Views;

public partial class ForecastExplanationPopupPage : BaseContentPage
{
    public ForecastExplanationPopupPage()
    {
        InitializeComponent();
    }

    public async void OnButtonTapped(object sender, EventArgs e)
    {
        // The flag is saved before navigation starts, so it is already set when the navigation
        // call begins.
        Preferences.Set(Constants.Preferences.IsModal, true);
        // A null route constant becomes an empty string before it is passed to NavigateToAsync.
        string route = Constants.Routes.RiskLevelExplanation ?? "";
        await ViewModelLocator.Resolve<INavigationService>().NavigateToAsync(route);
    }
}
