/*
 * Builds the app's Shell. After loading its XAML, it registers a route name for every secondary
 * and detail page so Shell navigation can push them by name. It then selects the start tab from a
 * stored preference. The order in the constructor matters: the tab selection reads tabBar, which
 * the XAML loading creates.
 */
using BrasaNix.Resources.Translations;
using BrasaNix.Views;

namespace BrasaNix.Navigation;

public partial class AppShell : Shell
{
    public AppShell()
    {
        // This must run first because it creates tabBar, which SetStartTab reads.
        InitializeComponent();
        Configure();
        RegisterRoutes();
        SetStartTab();
    }

    /// <summary>
    /// Each route constant maps to one page type, and Shell creates an instance of that type when
    /// navigation targets the route. The tabs themselves come from the XAML and are not registered
    /// here.
    /// </summary>
    private void RegisterRoutes()
    {
        Routing.RegisterRoute(Constants.Routes.About, typeof(AboutPage));
        Routing.RegisterRoute(Constants.Routes.Settings, typeof(SettingsPage));
        Routing.RegisterRoute(Constants.Routes.AboutTab, typeof(AboutTabPage));
        Routing.RegisterRoute(Constants.Routes.MoreTab, typeof(MoreTabPage));
        Routing.RegisterRoute(Constants.Routes.Contact, typeof(ContactPage));
        Routing.RegisterRoute(Constants.Routes.Onboarding, typeof(OnboardingPage));
        Routing.RegisterRoute(Constants.Routes.Feedback, typeof(FeedbackPage));
        Routing.RegisterRoute(Constants.Routes.SearchFacts, typeof(SearchFactsPage));
        Routing.RegisterRoute(Constants.Routes.FAQ, typeof(FAQPage));
        Routing.RegisterRoute(Constants.Routes.HowItsDone, typeof(HowItsDonePage));
        Routing.RegisterRoute(Constants.Routes.DidYouKnow, typeof(DidYouKnowPage));
        Routing.RegisterRoute(Constants.Routes.Movies, typeof(MoviesPage));
        Routing.RegisterRoute(Constants.Routes.Forecast, typeof(MapForecastPage));
        Routing.RegisterRoute(Constants.Routes.ActivityExplanation, typeof(ActivityExplanationPage));
        Routing.RegisterRoute(Constants.Routes.ActivityExplanationDetails, typeof(ActivityExplanationDetailsPage));
        Routing.RegisterRoute(Constants.Routes.FAQDetail, typeof(FAQDetailPage));
        Routing.RegisterRoute(Constants.Routes.DidYouKnowDetail, typeof(DidYouKnowDetailPage));
        Routing.RegisterRoute(Constants.Routes.HowItsDoneDetail, typeof(HowItsDoneDetailPage));
        Routing.RegisterRoute(Constants.Routes.Notice, typeof(NoticePage));
        Routing.RegisterRoute(Constants.Routes.OverviewForecast, typeof(OverviewForecastPage));
        Routing.RegisterRoute(Constants.Routes.MoviesDetail, typeof(MoviesDetailPage));
        Routing.RegisterRoute(Constants.Routes.HourlyForecast, typeof(OverviewHourlyForecastPage));
        Routing.RegisterRoute(Constants.Routes.Search, typeof(SearchPage));
        // Popup pages are also reached through ordinary route navigation.
        Routing.RegisterRoute(Constants.Routes.ForecastExplanation, typeof(ForecastExplanationPopupPage));
        Routing.RegisterRoute(Constants.Routes.FireProhibition, typeof(FireProhibitionPage));
        Routing.RegisterRoute(Constants.Routes.MapLevelExplanation, typeof(MapExplanationLevelsPage));
        Routing.RegisterRoute(Constants.Routes.RiskLevelExplanation, typeof(RiskLevelExplanationPopupPage));
        Routing.RegisterRoute(Constants.Routes.FWIDayExplanation, typeof(FWIDayExplanationPage));
        Routing.RegisterRoute(Constants.Routes.WeighedTogetherExplanation, typeof(WeighedTogetherExplanationPage));
    }

    private void Configure()
    {
    }

    private void SetStartTab()
    {
        // Any exception while reading or selecting also leaves the default tab in place.
        try
        {
            // With no stored value, the default is null and the XAML's default tab is kept.
            var startTabRoute = Microsoft.Maui.Storage.Preferences.Get(Constants.Preferences.StartTabRoute, null);
            if (startTabRoute != null)
            {
                // The first tab item whose Route equals the stored string wins, and null items are
                // skipped. For example, a stored route that no item has leaves CurrentItem
                // unchanged.
                var startTabPage = tabBar.Items.FirstOrDefault(x => x?.Route == startTabRoute);
                if (startTabPage != null)
                {
                    tabBar.CurrentItem = startTabPage;
                }
            }
        }
        catch (Exception exception)
        {
        }
    }
}
