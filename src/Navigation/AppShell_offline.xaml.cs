/*
 * Sets up the app's navigation shell: the constructor builds the shell from its XAML and then
 * registers named routes from Constants.Routes, each tied to a page type, so Shell navigation by
 * route name can create those pages.
 */
using BrasaNix.Resources.Translations;
using BrasaNix.Views;
using CommunityToolkit.Mvvm.Messaging;

namespace BrasaNix.Navigation;

public partial class AppShell_offline : Shell
{
    public AppShell_offline()
    {
        InitializeComponent();
        // Routing.RegisterRoute writes to a static, app-wide table, so these routes outlive this
        // shell instance.
        RegisterRoutes();
    }

    /// <summary>
    /// These registrations cover pages reached by navigating to a route name, which Shell pushes
    /// onto the navigation stack.
    /// </summary>
    private void RegisterRoutes()
    {
        Routing.RegisterRoute(Constants.Routes.About, typeof(AboutPage));
        Routing.RegisterRoute(Constants.Routes.MoreTab, typeof(MoreTabPage));
        Routing.RegisterRoute(Constants.Routes.Settings, typeof(SettingsPage));
        Routing.RegisterRoute(Constants.Routes.Onboarding, typeof(OnboardingPage));
        Routing.RegisterRoute(Constants.Routes.SearchFacts, typeof(SearchFactsPage));
        Routing.RegisterRoute(Constants.Routes.FAQ, typeof(FAQPage));
        Routing.RegisterRoute(Constants.Routes.HowItsDone, typeof(HowItsDonePage));
        Routing.RegisterRoute(Constants.Routes.DidYouKnow, typeof(DidYouKnowPage));
        Routing.RegisterRoute(Constants.Routes.Movies, typeof(MoviesPage));
        Routing.RegisterRoute(Constants.Routes.ActivityExplanation, typeof(ActivityExplanationPage));
        Routing.RegisterRoute(Constants.Routes.ActivityExplanationDetails, typeof(ActivityExplanationDetailsPage));
        Routing.RegisterRoute(Constants.Routes.FAQDetail, typeof(FAQDetailPage));
        Routing.RegisterRoute(Constants.Routes.DidYouKnowDetail, typeof(DidYouKnowDetailPage));
        Routing.RegisterRoute(Constants.Routes.HowItsDoneDetail, typeof(HowItsDoneDetailPage));
        Routing.RegisterRoute(Constants.Routes.MoviesDetail, typeof(MoviesDetailPage));
        Routing.RegisterRoute(Constants.Routes.FireProhibition, typeof(FireProhibitionPage));
        // This popup page is registered like an ordinary page, so it is opened by navigating to
        // its route.
        Routing.RegisterRoute(Constants.Routes.RiskLevelExplanation, typeof(RiskLevelExplanationPopupPage));
        Routing.RegisterRoute(Constants.Routes.Contact, typeof(ContactPage));
    }
}
