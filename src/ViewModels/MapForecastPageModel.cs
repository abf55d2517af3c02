/*
 * Shows the fire risk for the map location held in ModelLocator.MapForecastLocation. Construction
 * starts an unawaited load: the current risk is fetched first, and only when it is non-null are
 * the period forecast and the reverse-geocoded place loaded; InSweden and NotInSweden then mirror
 * whether a current risk came back. The period forecast list is capped at five entries, with the
 * last one flagged for the view. Saving a favorite prompts for a name and registers for push
 * notifications on success, and selecting the place fetches its Google Places details, records a
 * recent search and navigates to the overview tab.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using Microsoft.Extensions.Primitives;
using Newtonsoft.Json;
using Mopups.Interfaces;
using Microsoft.Maui.Devices.Sensors;

namespace BrasaNix.ViewModels
{
    public class MapForecastPageModel : BaseCollectionViewModel<object>
    {
        private readonly ILocationService locationService;
        private readonly INavigationService navigationService;
        private readonly IDatabaseService databaseService;
        private readonly IWebService webService;
        private readonly IDialogService dialogService;
        private readonly IPushNotificationService pushNotificationService;

        public ICommand OnAddFavoriteTappedCommand => new Command(async () => await OnAddFavoriteTapped());
        public ICommand OnSelectedCommand => new Command<object>(async e => await OnSelected(e));

        public Location Location => ModelLocator.MapForecastLocation;
        RiskForecastModel ForeCast => ModelLocator.OverviewForecastRiskModel.Forecast;

        private IPlace currentPlace;
        public IPlace CurrentPlace
        {
            get => currentPlace;
            set
            {
                currentPlace = value;
                OnPropertyChanged(nameof(CurrentPlace));
            }
        }

        private PeriodForecastModel currentRisk;
        public PeriodForecastModel CurrentRisk
        {
            get => currentRisk;
            set
            {
                currentRisk = value;
                OnPropertyChanged(nameof(CurrentRisk));
            }
        }

        private bool inSweden;
        public bool InSweden
        {
            get => inSweden;
            set
            {
                inSweden = value;
                OnPropertyChanged(nameof(InSweden));
            }
        }

        private bool notInSweden;
        public bool NotInSweden
        {
            get => notInSweden;
            set
            {
                notInSweden = value;
                OnPropertyChanged(nameof(NotInSweden));
            }
        }

        private ObservableCollection<PeriodForecastModel> riskForecasts = new ObservableCollection<PeriodForecastModel>();

        public ObservableCollection<PeriodForecastModel> RiskForecasts
        {
            get => riskForecasts;
            set
            {
                // The last item is flagged before storing; an empty collection has none.
                value.LastOrDefault()?.Forecast.IsLastItem = true;
                riskForecasts = value;
                OnPropertyChanged(nameof(RiskForecasts));
            }
        }

        private string shortPeriodDate;
        public string ShortPeriodDate
        {
            get => shortPeriodDate;
            set
            {
                shortPeriodDate = value;
                OnPropertyChanged(nameof(ShortPeriodDate));
            }
        }

        private bool isFavorite;
        public bool IsFavorite
        {
            get => isFavorite;
            set
            {
                isFavorite = value;
                OnPropertyChanged(nameof(IsFavorite));
            }
        }

        /// <summary>
        /// Holds the Google Places session token between detail requests; a new token is generated
        /// only when none is held.
        /// </summary>
        private string sessionToken = string.Empty;

        public MapForecastPageModel(ILocationService locationService, INavigationService navigationService,
           IDatabaseService databaseService, IWebService webService, IDialogService dialogService, IPushNotificationService pushNotificationService)
        {
            this.locationService = locationService;
            this.navigationService = navigationService;
            this.databaseService = databaseService;
            this.webService = webService;
            this.dialogService = dialogService;
            this.pushNotificationService = pushNotificationService;
            // Configure is async void, so the constructor returns before any data arrives and
            // properties fill in later through change notifications; the location slot must
            // already be set.
            Configure();
        }

        private async void Configure()
        {
            await GetCurrentRisk();
            if (CurrentRisk != null)
            {
                await GetRiskForecastForPlace();
                await GetCurrentPlace();
            }
            // Set only after every await above, so both flags stay false while loading and exactly
            // one becomes true afterwards.
            InSweden = CurrentRisk != null;
            NotInSweden = CurrentRisk == null;
        }

        async Task GetCurrentPlace()
        {
            // The place is looked up from the same coordinates used for the risk requests.
            IPlace place = await locationService.ReverseGeoCodeLocation(Location.Latitude, Location.Longitude);
            bool isFavorite = false;
            if (place != null)
            {
                // Favorites are matched by place id first and by coordinates as a fallback; a
                // match marks the place as favorite and carries over the user's chosen name.
                Favorite f = databaseService.GetFavorite(place.PlaceId);
                if (f == null)
                {
                    f = databaseService.GetFavorite(Location.Latitude, Location.Longitude);
                }
                if (f != null)
                {
                    isFavorite = true;
                    place.UserDefinedName = f.UserDefinedName;
                }
                // Missing names fall back to coordinate labels: with neither town nor county both
                // become labels, and with only a county the latitude and longitude labels are
                // joined into PostalTown.
                if (string.IsNullOrEmpty(place.PostalTown) && string.IsNullOrEmpty(place.County))
                {
                    place.PostalTown = MapHelper.GetPreparedLongLatString(Location.Latitude, "Lat: ");
                    place.County = MapHelper.GetPreparedLongLatString(Location.Longitude, "Long: ");
                }
                else if (string.IsNullOrEmpty(place.PostalTown) && !string.IsNullOrEmpty(place.County))
                {
                    place.PostalTown = MapHelper.GetPreparedLongLatString(Location.Latitude, "Lat: ") + " " + MapHelper.GetPreparedLongLatString(Location.Longitude, "Long: ");
                }
            }
            // Assigned even when geocoding returned null, with IsFavorite then false.
            CurrentPlace = place;
            IsFavorite = isFavorite;
        }

        async Task GetCurrentRisk()
        {
            // Coordinates are formatted with en-US culture so the decimal separator is a period on
            // every device, for example 59.33 rather than 59,33.
            string apiString = Constants.API.CurrentRisk + webService.LanguageSuffix() +
                Location.Latitude.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "/" +
                Location.Longitude.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
            CurrentRisk = await webService.FetchObject<PeriodForecastModel>(apiString);
        }

        /// <summary>
        /// Loads the risk forecast from web API for the placemark coordinates
        /// </summary>
        async Task GetRiskForecastForPlace()
        {
            string periodForecastApi = Constants.API.PeriodForecast + webService.LanguageSuffix() +
                Location.Latitude.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US")) + "/" +
                Location.Longitude.ToString(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
            ObservableCollection<PeriodForecastModel> results = await webService.FetchList<PeriodForecastModel>(periodForecastApi);

            //Limit to max 5 items
            int counter = 0;
            // Null or empty results leave the previous RiskForecasts and ShortPeriodDate
            // unchanged.
            if (results != null && results.Count > 0)
            {
                // Clear and Add modify the existing collection, so the RiskForecasts setter is
                // not triggered here and the last item kept is flagged as it is added.
                RiskForecasts.Clear();
                foreach (var item in results)
                {
                    if (counter == 0)
                    {
                        // Built from the first item's date alone, formatted twice by
                        // DateHelper.GetShortDateString with a different final flag on each side
                        // of the dash.
                        ShortPeriodDate = DateHelper.GetShortDateString(item.Forecast.Date, true, false) + " - " + DateHelper.GetShortDateString(item.Forecast.Date, true, true);
                    }
                    // Caps the list at five: with seven results, items at counters 0 to 4 are
                    // added and the loop stops when the counter reaches 5.
                    if (counter > 4)
                    {
                        break;
                    }
                    // Only the item at index min(count, 5) minus one is flagged, for example index
                    // 4 of seven results or index 2 of three; the others are set false explicitly,
                    // clearing any earlier flag.
                    item.Forecast.IsLastItem = counter == Math.Min(results.Count, 5) - 1;
                    RiskForecasts.Add(item);
                    counter++;
                }
            }
        }

        /// <summary>
        /// Called when page is appearing
        /// </summary>
        public override void PageAppearing()
        {
            base.PageAppearing();
        }

        /// <summary>
        /// Called when page is dissapearing
        /// </summary>
        public override void PageDisappearing()
        {
            base.PageDisappearing();
        }

        private async Task OnAddFavoriteTapped()
        {
            string placeDescription = "";
            // With both present the description is "Title, PostalTown"; otherwise whichever is
            // present is used alone, or an empty string.
            if (!string.IsNullOrEmpty(CurrentPlace.Title) && !string.IsNullOrEmpty(CurrentPlace.PostalTown))
            {
                placeDescription = $"{CurrentPlace.Title}, {CurrentPlace.PostalTown}";
            }
            else
            {
                placeDescription = $"{CurrentPlace.Title}{CurrentPlace.PostalTown}";
            }

            // The suggestion appends the translated county after a vertical bar and is offered as
            // the prompt's initial text.
            string suggestedName = $"{placeDescription} | { LocaleHelper.GetTranslatedCounty(CurrentPlace.County)}";
            string input = await Shell.Current.DisplayPromptAsync(AppResources.save_favorite,
                    AppResources.name_favorite, AppResources.save, AppResources.abort, suggestedName);

            // DisplayPromptAsync returns null when the prompt is cancelled, so nothing is saved
            // then.
            if (input != null)
            {
                Favorite f = new Favorite
                {
                    County = CurrentPlace.County,
                    Lat = Location.Latitude,
                    Lng = Location.Longitude,
                    PlaceId = CurrentPlace.PlaceId,
                    Title = CurrentPlace.Title,
                    UserDefinedName = input,
                    PostalTown = CurrentPlace.PostalTown,
                };

                f.UserDefinedName = input;

                // Push is enabled for the new favorite when any one of the four push preferences
                // is on, each falling back to its default when unset.
                if (Preferences.Get(Constants.Preferences.FireProhibitionPushNotification, Constants.DefaultValues.FireProhibitionPushNotification) ||
                    Preferences.Get(Constants.Preferences.FireRiskWeighedPushNotification, Constants.DefaultValues.FireRiskWeighedPushNotification) ||
                    Preferences.Get(Constants.Preferences.FWIDailyPushNotification, Constants.DefaultValues.FWIDailyPushNotification) ||
                    Preferences.Get(Constants.Preferences.GrassFireRiskPushNotification, Constants.DefaultValues.GrassFireRiskPushNotification))
                {
                    f.IsPushActive = true;
                }

                if (databaseService.AddFavorite(f))
                {
                    dialogService.PresentToast(AppResources.favorite_saved_success);
                    pushNotificationService.RegisterForPushNotificationsWithDelay();
                    IsFavorite = true;
                    CurrentPlace.UserDefinedName = f.UserDefinedName;
                    // Changing a member of the existing place does not go through the CurrentPlace
                    // setter, so the notification is raised by hand to refresh the view.
                    OnPropertyChanged(nameof(CurrentPlace));
                }
                else
                {
                    dialogService.PresentToast(AppResources.favorite_saved_failure);
                    return;
                }
            }
        }

        async Task OnForecastTapped(RiskForecastModel model)
        {
            ModelLocator.ForecastExplanationPopupPageModel = model;
            await navigationService.NavigateToAsync(Models.Route.ForecastExplanation, "");
        }

        async Task OnSelected(object item)
        {
            IPlace selectedObject = null;
            // Reusing one token across requests groups them into a single Places session until a
            // successful fetch clears it.
            if (sessionToken == string.Empty)
                sessionToken = TokenHelper.GenerateNewSessionToken();

            // The details request asks for the current language and only the listed fields for
            // CurrentPlace's place id, under the session token.
            string placesUri = Constants.API.GooglePlacesDetails + LocaleHelper.CurrentLanguageCode() + "&place_id=" + CurrentPlace.PlaceId + "&sessiontoken=" + sessionToken + "&fields=address_components,vicinity,geometry/location,name,place_id&key=YOUR_GOOGLE_API_KEY";

            GooglePlaceDetails place = await webService.FetchObject<GooglePlaceDetails>(placesUri);

            if (place != null)
            {
                RecentSearch r = new(place);
                databaseService.AddRecentSearch(r);

                selectedObject = place;

                // The token is cleared only after a successful fetch, so a failed attempt keeps it
                // for the next request.
                sessionToken = string.Empty;
            }

            if (selectedObject != null)
            {
                ModelLocator.SelectedPlaceModel = selectedObject;

                // The leading slashes make this an absolute Shell route, so navigation goes
                // straight to the overview tab after the selected place is stored in ModelLocator.
                string route = $"///{Constants.Routes.OverviewTab}";

                await navigationService.NavigateToAsync(route);

                Items.Clear();
            }
        }
    }
}
