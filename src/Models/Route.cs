/*
 * Names each navigation destination. INavigationService.NavigateToAsync accepts one of these
 * together with an optional query string. Values are implicit from zero, so inserting a member
 * shifts the value of every later one. That matters wherever the number is stored or compared.
 */
namespace BrasaNix.Models
{
    public enum Route
    {
        Overview,
        Favorites,
        Facts,
        Map,
        AboutTab,
        About,
        Contact,
        Onboarding,
        Feedback,
        OfflineStart,
        DidYouKnow,
        FAQ,
        HowItsDone,
        Movies,
        Forecast,
        SearchFacts,
        ActivityExplanation,
        ActivityExplanationDetails,
        FAQDetail,
        DidYouKnowDetail,
        HowItsDoneDetail,
        Notice,
        OverviewForecast,
        MoviesDetail,
        HourlyForecast,
        Search,
        ForecastExplanation,
        FireProhibition,
        MapLevelExplanation,
        RiskLevelExplanation,
        FWIDayExplanation,
        WeighedTogetherExplanation,
        MoreTab,
        Settings
    }
}
