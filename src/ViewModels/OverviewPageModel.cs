/*
 * Drives the overview screen for one place at a time. On each appearance it uses the place already
 * stored in ModelLocator.SelectedPlaceModel, or reverse geocodes the device position when
 * permission allows. For that place it starts separate, unawaited fetches of current risk and fire
 * prohibition; the period forecast is fetched only after current risk arrives. Each result is
 * assigned to a bindable property that raises PropertyChanged. The current risk index is broadcast
 * through WeakReferenceMessenger, and favorite state is re-read from the database after every
 * current-risk fetch and every add or remove. Commands store the current place or risk in
 * ModelLocator before navigating, since the target pages read it from there.
 */
using BrasaNix.Helpers;
using BrasaNix.Messages;
using BrasaNix.Models;
using BrasaNix.Platforms;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BrasaNix.ViewModels;

public class OverviewPageModel : BaseViewModel, IRecipient<ChangedLanguageMessage>
{
    private readonly INavigationService navigationService;
    private readonly IDatabaseService databaseService;
    private readonly IWebService webService;
    private readonly ILocationService locationService;
    private readonly IDialogService dialogService;
    private readonly INotificationService notificationService;
    private readonly IPushNotificationService pushNotificationService;
    /// <summary>
    /// Set to true when location permission is granted or a place is stored, and also once a
    /// current-risk fetch returns data.
    /// </summary>
    private bool shouldShowMainUI;
    private ObservableCollection<LearnMoreModel> learnMoreItems { get; set; } = new ObservableCollection<LearnMoreModel>();
    private ObservableCollection<NoticeModel> notices { get; set; } = new ObservableCollection<NoticeModel>();
    private ObservableCollection<PeriodForecastModel> riskForecasts { get; set; } = new ObservableCollection<PeriodForecastModel>();
    private PeriodForecastModel currentRisk;
    private FireProhibition fireProhibition;
    private IPlace currentPlace;
    private string favoriteName;
    /// <summary>
    /// Shows the unfilled icon until SetFavorite finds a stored favorite for the current place.
    /// </summary>
    private string favoriteIcon = Constants.SVG.Favorite;
    private bool isFavorite;
    /// <summary>
    /// Falls back to an empty string when the translated resource is null; it is replaced only when
    /// a non-empty forecast list arrives.
    /// </summary>
    private string shortDate { get; set; } = AppResources.no_data_for_period ?? "";
    private bool isLoading;
    /// <summary>
    /// These field values apply only until the first PageAppearing, which rebuilds the snackbar
    /// options as white text on black.
    /// </summary>
    private SnackbarOptions snackbarOpt = new SnackbarOptions();
    private TimeSpan duration = TimeSpan.FromSeconds(2);
    /// <summary>
    /// Each getter builds a new Command on every read, so the view uses whichever instance it
    /// bound.
    /// </summary>
    public ICommand FavoriteCommand { get => new Command(async () => await FavoriteTapped()); }
    public ICommand SearchCommand { get => new Command(async () => await SearchTapped()); }
    public ICommand FireProhibitionCommand { get => new Command(async () => await FireProhibitionTapped()); }
    public ICommand NoticeTappedCommand { get => new Command<NoticeModel>(async (e) => await NoticeTapped(e)); }
    public ICommand OnRequestLocationTappedCommand { get => new Command(async () => await OnRequestLocationTapped()); }
    public ICommand OnRiskViewTappedCommand { get => new Command(async () => await OnRiskViewTapped()); }
    public ICommand OnRefreshCommand { get => new Command(async () => await OnRefreshData()); }

    /// <summary>
    /// Registers for language messages and loads the learn-more items before any page appears, so
    /// they exist on first display.
    /// </summary>
    public OverviewPageModel(INavigationService navigationService, IDatabaseService databaseService,
                             IWebService webService, ILocationService locationService, IDialogService dialogService,
                             INotificationService notificationService, IPushNotificationService pushNotificationService)
    {
        this.webService = webService;
        this.navigationService = navigationService;
        this.databaseService = databaseService;
        this.locationService = locationService;
        this.dialogService = dialogService;
        this.notificationService = notificationService;
        this.pushNotificationService = pushNotificationService;

        // The messenger holds this instance weakly, so the registration alone does not keep the
        // model alive; Receive runs on each language change.
        ConfigureListeners();
        ConfigureLearnMoreItems();
        // Renews the holiday notifications once per start.
        FetchLocalNotifications();
    }

    public override async void PageAppearing()
    {
        base.PageAppearing();

        // A place picked on the search page, or found by an earlier reverse geocode, takes
        // precedence over a new device lookup.
        var isLocationSet = ModelLocator.SelectedPlaceModel != null;
        var hasGrantedLocationPermission = await locationService.HasUserGivenLocationPermission();

        // When this is false, it stays false until a current-risk fetch succeeds and sets it.
        ShouldShowMainUI = hasGrantedLocationPermission || isLocationSet;

        if (!isLocationSet)
        {
            // Returns as soon as the geocode has started, because ReverseGeocodePosition is async
            // void; results arrive later through the properties.
            await GetUserLocationAsync();

            if (!hasGrantedLocationPermission)
            {
                // With no place and no permission, Constants.RiskLevel.Error is broadcast as the
                // current risk because there is nothing to fetch a risk for.
                WeakReferenceMessenger.Default.Send(new ChangedCurrentRiskMessage(Constants.RiskLevel.Error));
            }
        }
        else
        {
            GetRiskAndFireProhibitionForPlace(ModelLocator.SelectedPlaceModel);
        }

        // Notices depend only on the language suffix, so they are fetched on every appearance
        // whether or not a place is known.
        FetchNotices();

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
        // Leaves the displayed place in the same ModelLocator slot that OnRiskViewTapped fills
        // before navigating.
        ModelLocator.OverviewForecastPlaceModel = CurrentPlace;
    }

    /// <summary>
    /// Like every bindable property here, the setter raises PropertyChanged on each assignment,
    /// even when the value is unchanged.
    /// </summary>
    public bool ShouldShowMainUI
    {
        get => shouldShowMainUI;
        set
        {
            shouldShowMainUI = value;
            OnPropertyChanged(nameof(ShouldShowMainUI));
        }
    }

    public ObservableCollection<LearnMoreModel> LearnMoreItems
    {
        get => learnMoreItems;
        set
        {
            learnMoreItems = value;
            OnPropertyChanged(nameof(LearnMoreItems));
        }
    }

    public ObservableCollection<NoticeModel> Notices
    {
        get => notices;
        set
        {
            notices = value;
            OnPropertyChanged(nameof(Notices));
        }
    }

    public ObservableCollection<PeriodForecastModel> RiskForecasts
    {
        get => riskForecasts;
        set
        {
            // Flags the last forecast so the view can style it; an empty collection has none.
            value.LastOrDefault()?.Forecast.IsLastItem = true;
            riskForecasts = value;
            OnPropertyChanged(nameof(RiskForecasts));
        }
    }

    public PeriodForecastModel CurrentRisk
    {
        get => currentRisk;
        set
        {
            currentRisk = value;
            OnPropertyChanged(nameof(CurrentRisk));
        }
    }

    public FireProhibition FireProhibition
    {
        get => fireProhibition;
        set
        {
            fireProhibition = value;
            OnPropertyChanged(nameof(FireProhibition));
        }
    }

    public IPlace CurrentPlace
    {
        get => currentPlace;
        set
        {
            currentPlace = value;
            OnPropertyChanged(nameof(CurrentPlace));
        }
    }

    public string FavoriteName
    {
        get => favoriteName;
        set
        {
            favoriteName = value;
            OnPropertyChanged(nameof(FavoriteName));
        }
    }

    public string FavoriteIcon
    {
        get => favoriteIcon;
        set
        {
            favoriteIcon = value;
            OnPropertyChanged(nameof(FavoriteIcon));
        }
    }

    public bool IsFavorite
    {
        get => isFavorite;
        set
        {
            isFavorite = value;
            OnPropertyChanged(nameof(IsFavorite));
        }
    }

    public string ShortDate
    {
        get => shortDate;
        set
        {
            shortDate = value;
            OnPropertyChanged(nameof(ShortDate));
        }
    }

    private string shortPeriodDate
    {
        get; set;
    }
    
    /// <summary>
    /// Holds the range label "first date - next day", built only from the first forecast period.
    /// </summary>
    public string ShortPeriodDate
    {
        get => shortPeriodDate;
        set
        {
            shortPeriodDate = value;
            OnPropertyChanged(nameof(ShortPeriodDate));
        }
    }

    public bool IsLoading
    {
        get => isLoading;
        set
        {
            isLoading = value;
            OnPropertyChanged(nameof(IsLoading));
        }
    }

    private void ConfigureListeners()
    {
        WeakReferenceMessenger.Default.Register<ChangedLanguageMessage>(this);
    }

    private void ConfigureLearnMoreItems()
    {
        // The whole collection is replaced rather than edited, so a language change rebinds the
        // view to freshly translated items.
        LearnMoreItems = AppData.GetLearnMoreItems();
    }

    async Task GetUserLocationAsync()
    {
        // Permission is checked again here because OnRefreshData and OnRequestLocationTapped also
        // call this method, not only PageAppearing.
        var hasGrantedLocationPermission = await locationService.HasUserGivenLocationPermission();

        if (hasGrantedLocationPermission)
        {
            ReverseGeocodePosition();
        }
    }

    private async void ReverseGeocodePosition()
    {
        // A null result returns early and leaves SelectedPlaceModel and all displayed data as they
        // were.
        var googleReverseGeocoding = await locationService.ReverseGeocodeMyPosition();
        
        if (googleReverseGeocoding is null)
        {
            return;
        }

        // Storing the place means later appearances take the isLocationSet branch instead of
        // geocoding again.
        ModelLocator.SelectedPlaceModel = googleReverseGeocoding;

        GetRiskAndFireProhibitionForPlace(googleReverseGeocoding);
    }

    private void GetRiskAndFireProhibitionForPlace(IPlace place)
    {
        // Neither call is awaited, so the two fetches run side by side and fill their properties
        // in whatever order the responses arrive.
        GetCurrentRiskForPlace(place);
        GetFireProhibitionAsync(place);
    }

    private async void GetCurrentRiskForPlace(IPlace place)
    {
        CurrentPlace = place;
        // The endpoint is the base path, then the language suffix, then "lat/lng"; for example,
        // LatitudeString "59.33" and LongitudeString "18.06" give "…{suffix}59.33/18.06".
        var currentRiskEndpoint = $"{Constants.API.CurrentRisk}{webService.LanguageSuffix()}{place.LatitudeString}/{place.LongitudeString}";
        CurrentRisk = await webService.FetchObject<PeriodForecastModel>(currentRiskEndpoint);

        // A null response leaves ShouldShowMainUI unchanged and skips the forecast fetch, but
        // SetFavorite below still runs for the new CurrentPlace.
        if (CurrentRisk != null)
        {
            ShouldShowMainUI = true;

            // Once the service has returned data, an error index is replaced with 0, so the
            // broadcast carries 0 rather than the error marker.
            if (CurrentRisk.Forecast.RiskIndex == Constants.RiskLevel.Error)
            {
                CurrentRisk.Forecast.RiskIndex = 0;
            }
            
            WeakReferenceMessenger.Default.Send(new ChangedCurrentRiskMessage(CurrentRisk.Forecast.RiskIndex));
            GetRiskForecastForPlace(CurrentPlace);
        }

        SetFavorite();
    }

    /// <summary>
    /// Keeps at most the first five periods returned and derives both date labels from the first
    /// one.
    /// </summary>
    private async void GetRiskForecastForPlace(IPlace place)
    {
        if (place != null)
        {
            var periodForecastsEndpoint = $"{Constants.API.PeriodForecast}{webService.LanguageSuffix()}{place.LatitudeString}/{place.LongitudeString}";
            var riskForecastModels = await webService.FetchList<PeriodForecastModel>(periodForecastsEndpoint);

            var index = 0;

            // A null or empty response leaves the previous forecasts and date labels in place.
            if (riskForecastModels != null && riskForecastModels.Count > 0)
            {
                // The list is cleared and refilled in place, so the view keeps the same collection
                // instance.
                RiskForecasts.Clear();
                foreach (var riskForecast in riskForecastModels)
                {
                    if (index == 0)
                    {
                        // Both date labels come from the first period only. The range differs only
                        // by the addOneDay flag.
                        ShortDate = DateHelper.GetShortDateString(riskForecast.Forecast.Date, true, addOneDay: false);
                        ShortPeriodDate = $"{DateHelper.GetShortDateString(riskForecast.Forecast.Date, true, addOneDay: false)} - {DateHelper.GetShortDateString(riskForecast.Forecast.Date, true, addOneDay: true)}";
                    }

                    // The loop stops at index 5, so indices 0 to 4 are kept. With 8 periods,
                    // Min(8,5)-1 = 4 marks the fifth as last; with 3 periods the third, at index
                    // 2, is marked.
                    if (index > 4)
                    {
                        break;
                    }

                    // Added to the existing list, so the last one kept is flagged here, not by
                    // the setter.
                    riskForecast.Forecast.IsLastItem = index == Math.Min(riskForecastModels.Count, 5) - 1;
                    RiskForecasts.Add(riskForecast);
                    index++;
                }
            }
        }
    }

    private async void GetFireProhibitionAsync(IPlace place)
    {
        if (place != null)
        {
            var fireProhibitionEndpoint = $"{Constants.API.FireProhibitionBaseUri}{webService.LanguageSuffix()}{place.LatitudeString}/{place.LongitudeString}";
            // A null response is assigned as is and clears any earlier prohibition.
            FireProhibition = await webService.FetchObject<FireProhibition>(fireProhibitionEndpoint);
        }
    }

    async void FetchNotices()
    {
        var noticesEndpoint = $"{Constants.API.Notices}{webService.LanguageSuffix()}";

        // The list is replaced wholesale; a null response is assigned directly.
        Notices = await webService.FetchList<NoticeModel>(noticesEndpoint);
    }

    void FetchLocalNotifications()
    {
        // The preference defaults to true when it has never been set. When it is off, the holiday
        // subscription is left untouched.
        if(Preferences.Get(Constants.Preferences.LocalNotification, true))
        {
            notificationService.UnsubscribeToHolidays();
            notificationService.SubscribeToHolidays();
        }
    }

    /// <summary>
    /// With no CurrentPlace, the favorite name, icon and flag keep their previous values.
    /// </summary>
    private void SetFavorite()
    {
        if (CurrentPlace is not null)
        {
            var favoriteOnCurrentPlace = databaseService.GetFavorite(CurrentPlace.PlaceId);

            if (favoriteOnCurrentPlace is not null)
            {
                // A stored but empty user-defined name becomes null, the same as a place with no
                // favorite.
                FavoriteName = !string.IsNullOrEmpty(favoriteOnCurrentPlace.UserDefinedName) ? favoriteOnCurrentPlace.UserDefinedName : null;
                FavoriteIcon = Constants.SVG.Favorite_Filled;
                IsFavorite = true;
            }
            else
            {
                FavoriteName = null;
                FavoriteIcon = Constants.SVG.Favorite;
                IsFavorite = false;
            }
        }
    }

    async Task OnRequestLocationTapped()
    {
        var permissionStatus = await locationService.RequestPermissionAsync();
        
        // Statuses other than these three do nothing.
        switch (permissionStatus)
        {
            case PermissionStatus.Granted:
                ShouldShowMainUI = true;
                await GetUserLocationAsync();
                break;

            case PermissionStatus.Denied:
                // DisplayAlert returns true only when the "open settings" button is pressed.
                if(await App.Current.MainPage.DisplayAlert(AppResources.map_alert_title, AppResources.map_alert_message, AppResources.open_settings, AppResources.close))
                {
                    new PlatformService().OpenSettings();
                }
                break;

            case PermissionStatus.Disabled:
                await App.Current.MainPage.DisplayAlert(AppResources.location_access_denied, PlatformHelper.GetLocationAccessInstructions(), "OK");
                break;
        }
    }

    /// <summary>
    /// Toggles the current place as a favorite: it asks to confirm a removal, or prompts for a name
    /// before saving.
    /// </summary>
    async Task FavoriteTapped()
    {
        if (CurrentPlace is not null)
        {
            var placeId = CurrentPlace.PlaceId;

            var placeDescription = "";

            // Both parts present gives "Title, PostalTown"; otherwise the two are concatenated, so
            // Title "Ås" with an empty PostalTown gives "Ås", and the summary becomes "Ås |
            // <translated county>".
            if (!string.IsNullOrEmpty(CurrentPlace.Title) && !string.IsNullOrEmpty(CurrentPlace.PostalTown))
            {
                placeDescription = CurrentPlace.Title + ", " + CurrentPlace.PostalTown;
            }
            else
            {
                placeDescription = CurrentPlace.Title + CurrentPlace.PostalTown;
            }

            var placeSummary = placeDescription + " | " + LocaleHelper.GetTranslatedCounty(CurrentPlace.County);

            // The choice between removing and adding is read from the database, not from
            // IsFavorite.
            if (databaseService.PlaceIsFavorite(placeId))
            {
                if (await App.Current.MainPage.DisplayAlert(AppResources.favorites_remove_title, AppResources.favorites_remove_question, AppResources.ok, AppResources.abort))
                {
                    databaseService.RemoveFavorite(placeId);
                    // Push registration is refreshed after every removal, whether or not the
                    // removed favorite had push on.
                    pushNotificationService.RegisterForPushNotificationsWithDelay();
                    await ShowSnackbarAsync(AppResources.favorite_removed);
                    SetFavorite();
                }
            }
            else
            {
                // DisplayPromptAsync returns null when cancel is pressed, which skips saving; an
                // empty name is still saved.
                string favoriteName = await Shell.Current.DisplayPromptAsync(
                    AppResources.save_favorite, 
                    AppResources.name_favorite,
                    AppResources.save,
                    AppResources.abort,
                    initialValue: placeSummary
                );

                if (favoriteName is not null)
                {
                    var favorite = new Favorite
                    {
                        County = CurrentPlace.County,
                        Lat = CurrentPlace.Lat,
                        Lng = CurrentPlace.Lng,
                        PlaceId = CurrentPlace.PlaceId,
                        Title = CurrentPlace.Title,
                        UserDefinedName = favoriteName,
                        PostalTown = CurrentPlace.PostalTown,
                    };

                    favorite.UserDefinedName = favoriteName;

                    // Push is switched on when any one of the four push preferences is enabled,
                    // each read with its own default.
                    if(Preferences.Get(Constants.Preferences.FireProhibitionPushNotification, Constants.DefaultValues.FireProhibitionPushNotification)
                        || Preferences.Get(Constants.Preferences.FireRiskWeighedPushNotification, Constants.DefaultValues.FireRiskWeighedPushNotification)
                        || Preferences.Get(Constants.Preferences.FWIDailyPushNotification, Constants.DefaultValues.FWIDailyPushNotification)
                        || Preferences.Get(Constants.Preferences.GrassFireRiskPushNotification, Constants.DefaultValues.GrassFireRiskPushNotification)
                    )
                    {
                        favorite.IsPushActive = true;
                    }

                    var added = databaseService.AddFavorite(favorite);

                    if (added)
                        await ShowSnackbarAsync(AppResources.favorite_saved_success);
                    else
                        await ShowSnackbarAsync(AppResources.favorite_saved_failure);

                    // The push registration carries the favourites that have push on.
                    if (added && favorite.IsPushActive)
                        pushNotificationService.RegisterForPushNotificationsWithDelay();

                    // Runs whether or not the save succeeded, so the icon always matches the
                    // database.
                    SetFavorite();
                }
            }
        }
    }
    
    async Task ShowSnackbarAsync(string message)
    {
        // Uses the options and duration set in PageAppearing, or the field defaults before the
        // first appearance.
        await Snackbar.Make(message, duration: duration, visualOptions: snackbarOpt).Show();
    }

    async Task SearchTapped()
    {
        await navigationService.NavigateToAsync(Route.Search, "");
    }

    async Task FireProhibitionTapped()
    {
        // The target page reads the place from ModelLocator, so it must be stored before
        // navigating.
        ModelLocator.FireProhibitionModel = CurrentPlace;
        await navigationService.NavigateToAsync(Route.FireProhibition, "");
    }

    async Task NoticeTapped(NoticeModel model)
    {
        // The tapped notice is handed over through ModelLocator before navigating, as above.
        ModelLocator.NoticeModel = model;
        await navigationService.NavigateToAsync(Route.Notice, "");
    }

    async Task OnRiskViewTapped()
    {
        // Place and risk are stored together, so the forecast page shows the same values as this
        // page.
        ModelLocator.OverviewForecastPlaceModel = CurrentPlace;
        ModelLocator.OverviewForecastRiskModel = CurrentRisk;
        await navigationService.NavigateToAsync(Route.OverviewForecast, "");
    }

    async Task OnRefreshData()
    {
        try
        {
            IsLoading = true;
            // IsLoading is reset in the finally block after this delay. At that point the place
            // fetches have only been started, because they are not awaited.
            await Task.Delay(400);

            if (CurrentPlace != null)
            {
                GetRiskAndFireProhibitionForPlace(CurrentPlace);
            }
            else
            {
                await GetUserLocationAsync();
            }
        }
        finally
        {
            IsLoading = false;
        }
    }

    public void Receive(ChangedLanguageMessage message)
    {
        // The messenger delivers on the sender's thread, so replacing the bound collection is
        // posted to the main thread.
        MainThread.BeginInvokeOnMainThread(() => ConfigureLearnMoreItems());
    }
}
