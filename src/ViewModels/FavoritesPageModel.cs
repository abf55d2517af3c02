/*
 * Backs the favorites list page. On each appearance it checks location permission, builds the
 * localized sort options, restores the saved sort choice from preferences, then loads every stored
 * favorite from the database. For each one it fetches the current risk from the web service and
 * publishes the sorted result as Items. Tap commands rename, star, remove or toggle push for a
 * single favorite, write the change to the database and report it with a snackbar built from the
 * shared snackbarOpt and duration fields. Changing the sort order saves it and reloads the whole
 * list, and a language change message rebuilds the sort options so their titles follow the new
 * language.
 */
using BrasaNix.Models;
using BrasaNix.Services;
using System.Collections.ObjectModel;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using BrasaNix.Resources.Translations;
using System.Windows.Input;
using BrasaNix.Helpers;
using Microsoft.Maui.Devices.Sensors;
using CommunityToolkit.Mvvm.Messaging;
using BrasaNix.Messages;

namespace BrasaNix.ViewModels
{
    public class FavoritesPageModel : BaseCollectionViewModel<FavoritePresentationModel>, IRecipient<ChangedLanguageMessage>
    {

        #region Dependencies
        private readonly IDatabaseService databaseService;
        private readonly IWebService webservice;
        private readonly ILoadingService loadingService;
        private readonly INavigationService navigationService;
        private readonly IDialogService dialogService;
        private readonly ILocationService locationService;
        private readonly IPushNotificationService pushNotificationService;
        #endregion

        /// <summary>
        /// Cached result of the permission check in PageAppearing; it decides whether the position
        /// sort is offered, and Receive reuses it without checking again.
        /// </summary>
        private bool _locationPermissionGranted;
        private ObservableCollection<FavoriteSortOrder> _sortOrders;
        private FavoriteSortOrder _selectedSortOrder;

        /// <summary>
        /// Each of these command properties builds a new Command every time it is read. The
        /// handlers receive the bound FavoritePresentationModel or FavoriteSortOrder as the command
        /// parameter.
        /// </summary>
        public ICommand OpenSettingsLinkCommand => new Command(
           async () => await OpenSettingsLinkAsync()
        );

        public ICommand OnRemoveButtonTappedCommand => new Command<FavoritePresentationModel>(
            async (FavoritePresentationModel model) => await OnRemoveFavoriteTapped(model));

        public ICommand OnFavoriteTappedCommand => new Command<FavoritePresentationModel>(
            async (e) => await OnFavoriteTapped(e)
        );

        public ICommand OnEditFavoriteNameTappedCommand => new Command<FavoritePresentationModel>(
            async (model) => await OnEditFavoriteNameTapped(model));

        public ICommand OnStarFavoriteTappedCommand => new Command<FavoritePresentationModel>(
          (model) => OnStarFavoriteTapped(model));

        public ICommand OnPushFavoriteTappedCommand => new Command<FavoritePresentationModel>(
         (model) => OnPushFavoriteTapped(model));

        public ICommand OnSortOrderChangedCommand => new Command<FavoriteSortOrder>(
        (x) => OnSortOrderChanged(x));

        /// <summary>
        /// PageAppearing replaces these with a black background, white text and two seconds, so a
        /// snackbar shown before the first appearance would use default options and three seconds.
        /// </summary>
        SnackbarOptions snackbarOpt = new SnackbarOptions();
        TimeSpan duration = TimeSpan.FromSeconds(3);

        private static readonly string FavoriteSortOrderPreferenceKey = Constants.Preferences.FavoriteSortOrder;

        public FavoritesPageModel(IDatabaseService databaseService,
                                  IWebService webservice,
                                  ILoadingService loadingService,
                                  INavigationService navigationService,
                                  IDialogService dialogService,
                                  ILocationService locationService,
                                  IPushNotificationService pushNotificationService)
        {
            this.databaseService = databaseService;
            this.webservice = webservice;
            this.loadingService = loadingService;
            this.navigationService = navigationService;
            this.dialogService = dialogService;
            this.locationService = locationService;
            this.pushNotificationService = pushNotificationService;

            ConfigureListeners();
        }
        public ObservableCollection<FavoriteSortOrder> SortOrders
        {
            get => _sortOrders;
            set
            {
                _sortOrders = value;
                OnPropertyChanged(nameof(SortOrders));
            }
        }
        public FavoriteSortOrder SelectedSortOrder
        {
            get => _selectedSortOrder;
            set
            {
                _selectedSortOrder = value;
                OnPropertyChanged(nameof(SelectedSortOrder));
            }
        }
        /// <summary>
        /// Order matters here: the permission must be known before GetSortOrders decides whether to
        /// offer the position order, SortOrders must exist before GetSelectedSortOrder can match
        /// the saved value, and FetchFavorites sorts by SelectedSortOrder. Being async void, the
        /// call returns to the page at the first await, and the rest runs after the permission
        /// check completes.
        /// </summary>
        public async override void PageAppearing()
        {
            base.PageAppearing();

            _locationPermissionGranted = await locationService.HasUserGivenLocationPermission();

            GetSortOrders();
            GetSelectedSortOrder();
            FetchFavorites();

            snackbarOpt = new SnackbarOptions
            {
                BackgroundColor = Colors.Black,
                TextColor = Colors.White
            };
            duration = TimeSpan.FromSeconds(2);
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
        }

        private async Task OpenSettingsLinkAsync()
        {
            await navigationService.NavigateToAsync(Constants.Routes.Settings);
        }

        /// <summary>
        /// Counts the fetches started, so that only the latest one sets Items.
        /// </summary>
        private int fetchCount;

        /// <summary>
        /// Favorites are fetched one after another, each awaiting its own request before the next
        /// starts, so load time grows with the number of favorites. Because the method is async
        /// void, callers cannot await it, and overlapping calls are settled by fetchCount.
        /// </summary>
        private async void FetchFavorites()
        {
            // The number is taken before the first await. If this is fetch 1 and a sort change
            // starts fetch 2 while it waits, fetchCount becomes 2 and this run drops its result at
            // the check below.
            var fetch = ++fetchCount;
            List<Favorite> favorites = databaseService.GetAll<Favorite>();
            List<FavoritePresentationModel> favoritePresentationModels = new List<FavoritePresentationModel>();

            foreach (IFavorite favorite in favorites)
            {
                // The endpoint is built as the risk path, then the language part, then latitude,
                // "/", longitude.
                string currentRiskEndpoint = Constants.API.CurrentRisk + webservice.LanguageSuffix() + favorite.LatitudeString + "/" + favorite.LongitudeString;

                PeriodForecastModel favoriteDto = await webservice.FetchObject<PeriodForecastModel>(currentRiskEndpoint);

                var favoritePresentationModel = new FavoritePresentationModel(favorite, favoriteDto);
                favoritePresentationModels.Add(favoritePresentationModel);
            }

            var favoritePresentationModelsSorted = await OrderByFavoriteSortOrder(favoritePresentationModels);
            // The check comes after every await, including a sort that may ask for location, so
            // only the newest run writes Items even if an older one finishes later.
            if (fetch != fetchCount)
            {
                return;
            }

            // The whole collection is replaced rather than edited in place. The LINQ ordering is
            // enumerated in this constructor, so name, risk or distance keys are computed at this
            // point.
            Items = new ObservableCollection<FavoritePresentationModel>(favoritePresentationModelsSorted ?? new List<FavoritePresentationModel>());
        }

        private async Task OnRemoveFavoriteTapped(FavoritePresentationModel model)
        {
            bool answer = await App.Current.MainPage.DisplayAlert(AppResources.favorites_remove_title, AppResources.favorites_remove_question, AppResources.ok, AppResources.abort);

            if (answer)
            {
                // The in-memory entry is matched on PlaceId plus both coordinates, while the
                // database removal below uses PlaceId alone. If nothing matches, FirstOrDefault
                // yields null and Remove finds nothing to delete.
                Items.Remove(Items.FirstOrDefault(s => s.PlaceId == model.PlaceId && s.Lat == model.Lat && s.Lng == model.Lng));
                databaseService.RemoveFavorite(model.PlaceId);
                // Push registration is requested again after the database change, as
                // OnPushFavoriteTapped also does.
                pushNotificationService.RegisterForPushNotificationsWithDelay();
                await Snackbar.Make(AppResources.favorite_removed, null, "OK", duration, snackbarOpt).Show();
                OnPropertyChanged("Items");
            }
        }

        private async Task OnFavoriteTapped(FavoritePresentationModel model)
        {
            // The tapped model is handed to the overview tab through the shared
            // ModelLocator.SelectedPlaceModel before navigating. The "///" prefix makes this an
            // absolute Shell route, so the tab becomes the root instead of being pushed onto the
            // stack.
            ModelLocator.SelectedPlaceModel = model;

            var navigationPath = "///" + Constants.Routes.OverviewTab;
            await navigationService.NavigateToAsync(navigationPath);
        }

        private async Task OnEditFavoriteNameTapped(FavoritePresentationModel model)
        {
            if (model == null) return;

            // The prompt is prefilled with the current name. It yields null when the user cancels,
            // so only a save, even of an empty string, reaches the rename.
            string result = await Shell.Current.DisplayPromptAsync(
                AppResources.edit_favorite,
                AppResources.name_favorite,
                AppResources.save,
                AppResources.abort,
                model.UserDefinedName
            );

            if (result is not null)
            {
                // The record is reloaded from the database by PlaceId rather than taken from the
                // presentation model.
                Favorite currentFavorite = databaseService.GetFavorite(model.PlaceId);
                bool rename = databaseService.RenameFavorite(currentFavorite, result);

                if (rename)
                {
                    await Snackbar.Make(AppResources.favorite_saved_success, null, "OK", duration, snackbarOpt).Show();
                    // The shown name is copied from the stored record object rather than from
                    // result, so the list shows whatever RenameFavorite left on currentFavorite.
                    model.UserDefinedName = currentFavorite.UserDefinedName;
                }
                else
                {
                    await Snackbar.Make(AppResources.favorite_saved_failure, null, "OK", duration, snackbarOpt).Show();
                }
            }
        }

        /// <summary>
        /// Keeps at most one star among Items: tapping a starred favorite clears it, and tapping an
        /// unstarred one sets it and clears every other. With A starred, tapping B leaves only B
        /// starred, while tapping A again leaves none. Only the tapped favorite's state is then
        /// written, the list is not re-sorted until the next fetch, and a snackbar appears only
        /// when starring.
        /// </summary>
        private void OnStarFavoriteTapped(FavoritePresentationModel model)
        {
            if (model == null) return;

            if (model.IsStar)
            {
                model.IsStar = !model.IsStar;
            }
            else
            {
                foreach (var m in Items)
                {
                    m.IsStar = m == model;
                }
            }

            Favorite currentFavorite = databaseService.GetFavorite(model.PlaceId);
            bool starFavorite = databaseService.StarFavorite(currentFavorite, model.IsStar);

            if (model.IsStar)
            {
                if (starFavorite)
                {
                    Snackbar.Make(AppResources.favorite_star_success, null, "OK", duration, snackbarOpt).Show();
                }
                else
                {
                    Snackbar.Make(AppResources.favorite_star_failure, null, "OK", duration, snackbarOpt).Show();
                }
            }
        }

        private void OnPushFavoriteTapped(FavoritePresentationModel model)
        {
            if (model == null) return;

            // The model is flipped first so that the database write and the snackbar choice below
            // both use the new state.
            model.IsPushActive = !model.IsPushActive;

            Favorite currentFavorite = databaseService.GetFavorite(model.PlaceId);

            // Update receives the loaded record and a lambda that sets only IsPushActive on it,
            // and reports whether the write succeeded.
            bool isUpdated = databaseService.Update<Favorite>(currentFavorite, f =>
            {
                f.IsPushActive = model.IsPushActive;
            });

            if (model.IsPushActive)
            {
                if (isUpdated)
                {
                    Snackbar.Make(AppResources.favorite_push_success, null, "OK", duration, snackbarOpt).Show();

                    // Standard-Pushinställningar aktiveras om alla pushinställningar är inaktiva innan pushning.
                    if (!Preferences.Get(Constants.Preferences.FireProhibitionPushNotification, Constants.DefaultValues.FireProhibitionPushNotification) &&
                        !Preferences.Get(Constants.Preferences.FireRiskWeighedPushNotification, Constants.DefaultValues.FireRiskWeighedPushNotification) &&
                        !Preferences.Get(Constants.Preferences.FWIDailyPushNotification, Constants.DefaultValues.FWIDailyPushNotification) &&
                        !Preferences.Get(Constants.Preferences.GrassFireRiskPushNotification, Constants.DefaultValues.GrassFireRiskPushNotification))
                    {
                        // This reset happens only after a successful write with push turned on.
                        // Turning push off or a failed write leaves these preferences untouched.
                        Preferences.Set(Constants.Preferences.FireProhibitionPushNotification, Constants.DefaultValues.FireProhibitionPushNotification);
                        Preferences.Set(Constants.Preferences.FireRiskWeighedPushNotification, Constants.DefaultValues.FireRiskWeighedPushNotification);
                        Preferences.Set(Constants.Preferences.FWIDailyPushNotification, Constants.DefaultValues.FWIDailyPushNotification);
                        Preferences.Set(Constants.Preferences.GrassFireRiskPushNotification, Constants.DefaultValues.GrassFireRiskPushNotification);
                    }
                }
                else
                {
                    Snackbar.Make(AppResources.favorite_push_failure, null, "OK", duration, snackbarOpt).Show();
                }
            }

            // Registration is requested whether push was turned on or off, and also when the write
            // failed.
            pushNotificationService.RegisterForPushNotificationsWithDelay();
        }

        /// <summary>
        /// Every order puts starred favorites first, because OrderByDescending on a bool places
        /// true before false, and applies the chosen key only within the starred and unstarred
        /// groups. Null input, no selected order, an unknown key, or a position order without a
        /// location all return the list in database order. The method is async only because the
        /// position order may await GetLocation.
        /// </summary>
        private async Task<IEnumerable<FavoritePresentationModel>> OrderByFavoriteSortOrder(List<FavoritePresentationModel> favoritePresentationModels)
        {
            if (favoritePresentationModels is null) return favoritePresentationModels;
            if (SelectedSortOrder is null) return favoritePresentationModels;

            var sortOrder = SelectedSortOrder.SortOrder;

            switch (sortOrder)
            {
                case "ascending":
                    // Name order uses the user-defined name when it is not empty and the postal
                    // town title otherwise, so an unnamed favorite sorts by its town.
                    return favoritePresentationModels
                        .OrderByDescending(x => x.IsStar)
                        .ThenBy(x => !string.IsNullOrEmpty(x.UserDefinedName) ? x.UserDefinedName : x.TitlePostalTown);
                case "descending":
                    return favoritePresentationModels
                        .OrderByDescending(x => x.IsStar)
                        .ThenByDescending(x => !string.IsNullOrEmpty(x.UserDefinedName) ? x.UserDefinedName : x.TitlePostalTown);
                case "addeddateascending":
                    return favoritePresentationModels
                        .OrderByDescending(x => x.IsStar)
                        .ThenBy(x => x.AddedDate);
                case "addeddatedescending":
                    return favoritePresentationModels
                        .OrderByDescending(x => x.IsStar)
                        .ThenByDescending(x => x.AddedDate);
                case "risklevel":
                    // Highest risk first; a favorite whose forecast or risk index is missing
                    // counts as 0.
                    return favoritePresentationModels
                        .OrderByDescending(x => x.IsStar)
                        .ThenByDescending(x => x.CurrentRisk?.Forecast?.RiskIndex ?? 0);
                case "position":
                    // The location is requested anew on each position sort, which can show the
                    // permission dialog; when no location comes back, the list keeps database
                    // order.
                    Location? location = await GetLocation();
                    if (location != null)
                    {
                        // Nearest first, by distance in kilometres from the current position to
                        // each favorite's Lat and Lng.
                        return favoritePresentationModels
                            .OrderByDescending(x => x.IsStar)
                            .ThenBy(x => location.CalculateDistance(x.Lat, x.Lng, DistanceUnits.Kilometers));
                    }
                    return favoritePresentationModels;
                default:
                    return favoritePresentationModels;
            }
        }

        /// <summary>
        /// Runs on the main thread because the no-permission branch shows an alert. With
        /// permission, it returns the location only when the request reports success. Without
        /// permission, it offers to open the platform settings and returns null either way.
        /// </summary>
        private async Task<Location?> GetLocation()
        {
            return await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                if (await this.locationService.HasUserGivenLocationPermission())
                {
                    (bool locationIsOk, Location? location) = await this.locationService.GeoLocationRequest();
                    if (locationIsOk)
                    {
                        return location;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    bool answer = await App.Current.MainPage.DisplayAlert(AppResources.map_alert_title, AppResources.map_alert_message, AppResources.open_settings, AppResources.close);
                    if (answer)
                    {
                        IPlatformService platformService = ViewModelLocator.Resolve<IPlatformService>();
                        platformService.OpenSettings();
                    }
                    return null;
                }
            });
        }

        private void OnSortOrderChanged(FavoriteSortOrder sortOrder)
        {
            // A null selection is ignored. Otherwise the key is saved so GetSelectedSortOrder
            // restores it on the next appearance, and the whole list is reloaded, including a new
            // risk request for each favorite.
            if (sortOrder is null) return;

            Preferences.Set(FavoriteSortOrderPreferenceKey, sortOrder.SortOrder);
            SelectedSortOrder = sortOrder;
            FetchFavorites();
        }

        private void GetSortOrders()
        {
            // List order matters: the first entry, name ascending, is the fallback selection in
            // GetSelectedSortOrder. Titles come from AppResources, so rebuilding this list is how
            // they follow a language change.
            var orders = new List<FavoriteSortOrder>
            {
                new FavoriteSortOrder { Title = AppResources.favorite_sort_order_asc, SortOrder = "ascending" },
                new FavoriteSortOrder { Title = AppResources.favorite_sort_order_desc, SortOrder = "descending" },
                new FavoriteSortOrder { Title = AppResources.favorite_sort_order_added_date_desc, SortOrder = "addeddatedescending" },
                new FavoriteSortOrder { Title = AppResources.favorite_sort_order_added_date_asc, SortOrder = "addeddateascending" },
                new FavoriteSortOrder { Title = AppResources.favorite_sort_order_risk_level, SortOrder = "risklevel" },

            };

            if (_locationPermissionGranted)
            {
                orders.Add(new FavoriteSortOrder { Title = AppResources.favorite_sort_order_position, SortOrder = "position" });
            }

            SortOrders = new ObservableCollection<FavoriteSortOrder>(orders);
        }

        private void GetSelectedSortOrder()
        {
            // Example: a saved "position" whose permission has since been withdrawn finds no match
            // in SortOrders and falls back to the first entry, "ascending"; nothing saved also
            // gives the first entry. The saved preference itself is not overwritten by the
            // fallback.
            var savedSortOrder = Preferences.Get(FavoriteSortOrderPreferenceKey, null);

            if (savedSortOrder != null)
            {
                SelectedSortOrder = SortOrders?.FirstOrDefault(x => x.SortOrder == savedSortOrder) ?? SortOrders?.FirstOrDefault();
            }
            else
            {
                SelectedSortOrder = SortOrders?.FirstOrDefault();
            }
        }

        #region Lifecycle

        void ConfigureListeners()
        {
            // WeakReferenceMessenger holds only a weak reference to this recipient, so this
            // registration, made once in the constructor, does not by itself keep the page model
            // alive.
            WeakReferenceMessenger.Default.Register<ChangedLanguageMessage>(this);
        }

        public void Receive(ChangedLanguageMessage message)
        {
            // Marshalled to the main thread because SortOrders and SelectedSortOrder are bound to
            // the UI. Only the sort options are rebuilt: favorites already shown are not
            // refetched, and SelectedSortOrder becomes a new object matched from the saved
            // preference.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                GetSortOrders();
                GetSelectedSortOrder();
            });
        }
        #endregion
    }
}
