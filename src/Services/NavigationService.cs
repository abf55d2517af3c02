/*
 * Wraps .NET MAUI Shell navigation behind INavigationService. Each Shell call is moved onto the
 * main thread, where UI navigation has to run. PresentModalAsync, PushAsync and the string
 * overload of NavigateToAsync await that call, so their task ends when navigation ends.
 * PopShellModalAsync and the enum overload only queue the work, so their task completes at once
 * and errors inside never reach the caller. The enum overload maps Models.Route to the strings in
 * Constants.Routes.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Device = Microsoft.Maui.Controls.Device;
namespace BrasaNix.Services
{
    public class NavigationService : BrasaNix.Services.INavigationService
    {
        
        public NavigationService()
        {
        }

        /// <summary>
        /// BeginInvokeOnMainThread only schedules the pop, so awaiting this method returns before
        /// the modal has actually closed.
        /// </summary>
        public async Task PopShellModalAsync()
        {
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
            {
                await Shell.Current.Navigation.PopModalAsync();
            });
        }

        /// <summary>
        /// Closes the popup on top of the popup stack.
        /// </summary>
        public async Task PopPopupAsync()
        {
            // Uses the Mopups singleton directly, the same instance that MauiProgram registers for
            // IPopupNavigation.
            await Mopups.Services.MopupService.Instance.PopAsync();
        }

        public async Task PresentModalAsync(Page page)
        {
            // InvokeOnMainThreadAsync completes only after the inner push does, so the caller
            // resumes once the modal is shown and receives any exception it throws.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await Shell.Current.Navigation.PushModalAsync(page);
            });
        }

        public async Task PushAsync(Page page)
        {
            // Awaited in the same way as PresentModalAsync, so the caller resumes after the push
            // has finished.
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                await Shell.Current.Navigation.PushAsync(page);
            });
        }

        public async Task NavigateToAsync(String route)
        {

            await Device.InvokeOnMainThreadAsync(async () =>
            {
                // The route is passed to Shell unchanged, so any query or relative segment is up
                // to the caller.
                await Shell.Current.GoToAsync(route);
            });

        }

        /// <summary>
        /// The whole lookup runs inside BeginInvokeOnMainThread, so even the exception for an
        /// unmapped route is thrown on the main thread after this method has already returned.
        /// </summary>
        public async Task NavigateToAsync(Models.Route route, string query = "")
        {
            Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(async () =>
            {
                var routeString = string.Empty;

                switch (route)
                {
                    case Models.Route.Overview:
                        routeString = Constants.Routes.OverviewTab;
                        break;
                    case Models.Route.Favorites:
                        routeString = Constants.Routes.FavoritesTab;
                        break;
                    case Models.Route.Facts:
                        routeString = Constants.Routes.FactsTab;
                        break;
                    case Models.Route.Map:
                        routeString = Constants.Routes.MapTab;
                        break;
                    case Models.Route.AboutTab:
                        routeString = Constants.Routes.AboutTab;
                        break;
                    case Models.Route.About:
                        routeString = Constants.Routes.About;
                        break;
                    case Models.Route.MoreTab:
                        routeString = Constants.Routes.MoreTab;
                        break;
                    case Models.Route.Contact:
                        routeString = Constants.Routes.Contact;
                        break;
                    case Models.Route.Onboarding:
                        routeString = Constants.Routes.Onboarding;
                        break;
                    case Models.Route.Feedback:
                        routeString = Constants.Routes.Feedback;
                        break;
                    case Models.Route.SearchFacts:
                        routeString = Constants.Routes.SearchFacts;
                        break;
                    case Models.Route.FAQ:
                        routeString = Constants.Routes.FAQ;
                        break;
                    case Models.Route.DidYouKnow:
                        routeString = Constants.Routes.DidYouKnow;
                        break;
                    case Models.Route.Movies:
                        routeString = Constants.Routes.Movies;
                        break;
                    case Models.Route.HowItsDone:
                        routeString = Constants.Routes.HowItsDone;
                        break;
                    case Models.Route.OfflineStart:
                        routeString = Constants.Routes.OfflineStartTab;
                        break;
                    case Models.Route.Forecast:
                        // Only Forecast uses query, appended with no separator, so the caller
                        // supplies the leading question mark. For example, query
                        // ?rememberLocation=true gives forecast?rememberLocation=true, and the
                        // default empty query gives plain forecast.
                        routeString = Constants.Routes.Forecast + query;
                        break;
                    case Models.Route.ActivityExplanation:
                        routeString = Constants.Routes.ActivityExplanation;
                        break;
                    case Models.Route.ActivityExplanationDetails:
                        routeString = Constants.Routes.ActivityExplanationDetails;
                        break;
                    case Models.Route.FAQDetail:
                        routeString = Constants.Routes.FAQDetail;
                        break;
                    case Models.Route.DidYouKnowDetail:
                        routeString = Constants.Routes.DidYouKnowDetail;
                        break;
                    case Models.Route.HowItsDoneDetail:
                        routeString = Constants.Routes.HowItsDoneDetail;
                        break;
                    case Models.Route.Notice:
                        routeString = Constants.Routes.Notice;
                        break;
                    case Models.Route.OverviewForecast:
                        routeString = Constants.Routes.OverviewForecast;
                        break;
                    case Models.Route.MoviesDetail:
                        routeString = Constants.Routes.MoviesDetail;
                        break;
                    case Models.Route.HourlyForecast:
                        routeString = Constants.Routes.HourlyForecast;
                        break;
                    case Models.Route.Search:
                        routeString = Constants.Routes.Search;
                        break;
                    case Models.Route.ForecastExplanation:
                        routeString = Constants.Routes.ForecastExplanation;
                        break;
                    case Models.Route.FireProhibition:
                        routeString = Constants.Routes.FireProhibition;
                        break;
                    case Models.Route.RiskLevelExplanation:
                        routeString = Constants.Routes.RiskLevelExplanation;
                        break;
                    case Models.Route.MapLevelExplanation:
                        routeString = Constants.Routes.MapLevelExplanation;
                        break;
                    case Models.Route.FWIDayExplanation:
                        routeString = Constants.Routes.FWIDayExplanation;
                        break;
                    case Models.Route.WeighedTogetherExplanation:
                        routeString = Constants.Routes.WeighedTogetherExplanation;
                        break;
                    case Models.Route.Settings:
                        routeString = Constants.Routes.Settings;
                        break;
                    // Any Route value without a case ends up here, so each new enum member needs
                    // its own case and a matching string in Constants.Routes.
                    default:
                        throw new Exception("Something went wrong when trying to navigate to " + route.ToString());
                }

                await Shell.Current.GoToAsync(routeString);
            });
        }
    }
}
