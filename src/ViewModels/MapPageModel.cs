/*
 * Drives a map page that shows one forecast image overlay at a time and sends map taps to a
 * forecast page. On creation it builds a hybrid map and asks for location permission. It also
 * fetches a list of per-day overlay records, with image URLs, from the web service. Date stepping
 * and the layer picker both change `CurrentDate` or `selectedLayer` and then call
 * `SetMapGroundOverlay`. That method redraws only when the layer or date differs from what the
 * current overlay's tag records. Taps and favourite info windows pass a location through
 * `ModelLocator` and navigate to the forecast route. The `mapClicked` and `firstTime` flags,
 * shared by the lifecycle, tap and camera-idle handlers, decide when the camera moves and when
 * legends close.
 */
using BrasaNix.Controls;
using BrasaNix.Extensions;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Models.Enums;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using Maui.GoogleMaps;
using Map = Maui.GoogleMaps.Map;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace BrasaNix.ViewModels;

/// <summary>
/// The "rememberLocation" query parameter sets `RememberLocation`, which decides whether a map tap
/// is also reverse-geocoded and stored as a recent search.
/// </summary>
[QueryProperty(nameof(RememberLocation), "rememberLocation")]
public class MapPageModel : BaseViewModel
{
    private readonly IDatabaseService databaseService;
    private readonly ILocationService locationService;
    private readonly INavigationService navigationService;
    private readonly IWebService webService;
    private readonly IRecentSearchService recentSearchService;

    /// <summary>
    /// These getters build a new Command on every read, and each command only forwards to one of
    /// the private methods below.
    /// </summary>
    public ICommand PositionCommand => new Command(async () => await ShowMyLocationAsync());
    public ICommand ZoomOutCommand => new Command(() => ZoomOutMap());
    public ICommand ZoomInCommand => new Command(() => ZoomInMap());
    public ICommand SourceTypeCommand => new Command(OpenSourceTypeListAsync);
    public ICommand IncrementDateCommand => new Command(async () => await IncrementDate());
    public ICommand DecrementDateCommand => new Command(async () => await DecrementDate());
    public ICommand CloseWindowCommand => new Command(() => ExpandInfo());

    /// <summary>
    /// Toggles only the legend flag of the active layer. `MapLayer.None` and any unlisted value
    /// fall to the default branch and toggle the Risk legend flag `State`.
    /// </summary>
    public void ExpandInfo()
    {
        switch (selectedLayer)
        {
            case MapLayer.Risk:
                State = !State;
                break;

            case MapLayer.ForestFireSpreadRisk:
                StateForest = !StateForest;
                break;

            case MapLayer.ForestFireSpreadDailyRisk:
                StateDailyForest = !StateDailyForest;
                break;

            case MapLayer.ForestFireFuelRisk:
                StateFuel = !StateFuel;
                break;

            case MapLayer.GrassRisk:
                StateGrass = !StateGrass;
                break;

            default:
                State = !State;
                break;
        }
    }

    /// <summary>
    /// Has no backing field or setter, so each State* setter raises this name as well to refresh
    /// bindings.
    /// </summary>
    public bool LegendIsVisible { get => (state || stateForest || stateDailyForest || stateFuel || stateGrass); }
    /// <summary>
    /// Legend levels are listed from highest to lowest, 6 down to 0. The grass list below stops at
    /// 1.
    /// </summary>
    ObservableCollection<int> legendRiskExplanations = new(new int[] { 6, 5, 4, 3, 2, 1, 0 });
    public ObservableCollection<int> LegendRiskExplanations
    {
        get => legendRiskExplanations;
        set
        {
            legendRiskExplanations = value;
            OnPropertyChanged(nameof(LegendRiskExplanations));
        }
    }

    ObservableCollection<int> legendRiskExplanationsGrass = new(new int[] { 6, 5, 4, 3, 2, 1 });
    public ObservableCollection<int> LegendRiskExplanationsGrass
    {
        get => legendRiskExplanationsGrass;
        set
        {
            legendRiskExplanationsGrass = value;
            OnPropertyChanged(nameof(LegendRiskExplanationsGrass));
        }
    }

    public Map Map { get; private set; }

    DateTime currentDate;
    public DateTime CurrentDate
    {
        get => currentDate;
        set
        {
            // Every date change recomputes the step buttons, so the buttons hide as soon as a
            // range end is reached.
            SetProperty(ref currentDate, value);
            SetDateButtonsVisibilityState();
        }
    }

    bool decrementButtonIsVisible;
    public bool DecrementButtonIsVisible
    {
        get => decrementButtonIsVisible;
        set => SetProperty(ref decrementButtonIsVisible, value);
    }

    bool incrementButtonIsVisible;
    public bool IncrementButtonIsVisible
    {
        get => incrementButtonIsVisible;
        set => SetProperty(ref incrementButtonIsVisible, value);
    }

    public bool State
    {
        get => state;
        set
        {
            state = value;
            OnPropertyChanged(nameof(State));
            OnPropertyChanged(nameof(LegendIsVisible));
        }
    }

    public bool StateForest
    {
        get => stateForest;
        set
        {
            stateForest = value;
            OnPropertyChanged(nameof(StateForest));
            OnPropertyChanged(nameof(LegendIsVisible));
        }
    }

    public bool StateDailyForest
    {
        get => stateDailyForest;
        set
        {
            stateDailyForest = value;
            OnPropertyChanged(nameof(StateDailyForest));
            OnPropertyChanged(nameof(LegendIsVisible));
        }
    }

    public bool StateFuel
    {
        get => stateFuel;
        set
        {
            stateFuel = value;
            OnPropertyChanged(nameof(StateFuel));
            OnPropertyChanged(nameof(LegendIsVisible));
        }
    }

    public bool StateGrass
    {
        get => stateGrass;
        set
        {
            stateGrass = value;
            OnPropertyChanged(nameof(StateGrass));
            OnPropertyChanged(nameof(LegendIsVisible));
        }
    }

    public void ExpandInfoForest() => StateForest = !StateForest;

    string legendText = AppResources.map_legend_text;
    public string LegendText
    {
        get => legendText;
        set
        {
            legendText = value;
            OnPropertyChanged(nameof(LegendText));
        }
    }

    /// <summary>
    /// Not read or filled anywhere in this class. It only backs the bindable `Items` property.
    /// </summary>
    private ObservableCollection<LegendRiskModel> items { get; set; } = new();
    public ObservableCollection<LegendRiskModel> Items
    {
        get => items;
        set
        {
            items = value;
            OnPropertyChanged(nameof(Items));
        }
    }

    public bool RememberLocation { get; set; }

    /// <summary>
    /// No bound is checked here. The date range is kept by `SetDateButtonsVisibilityState` hiding
    /// the buttons at either end.
    /// </summary>
    private async Task DecrementDate()
    {
        CurrentDate = CurrentDate.AddDays(-1);
        await SetMapGroundOverlay();
    }

    private async Task IncrementDate()
    {
        CurrentDate = CurrentDate.AddDays(1);
        await SetMapGroundOverlay();
    }

    /// <summary>
    /// Compares by `.Date`, so the time of day is ignored. Example: with 4 overlays,
    /// `numberOfForecastDays` is 3, so decrement hides on today and increment hides on today + 3.
    /// </summary>
    private void SetDateButtonsVisibilityState()
    {
        DecrementButtonIsVisible = !currentDate.Date.Equals(DateTime.Now.Date);
        IncrementButtonIsVisible = !currentDate.Date.Equals(DateTime.Now.AddDays(numberOfForecastDays).Date);
    }

    /// <summary>
    /// Stays empty until `FetchMapOverlays` completes. Until then `SetMapGroundOverlay` finds no
    /// record for the date and leaves the map unchanged.
    /// </summary>
    private List<OverlayObject> OverlayList = new List<OverlayObject>();

    /// <summary>
    /// Used as the radius in kilometres by the zoom and move methods. `ConfigureMap` seeds it from
    /// the camera's zoom value, and on Android `Map_CameraIdled` replaces it with the visible
    /// region's radius.
    /// </summary>
    double zoomLevel;
    int numberOfForecastDays;
    bool gpsEnabled;
    /// <summary>
    /// Set by a map tap or a favourite info-window click. It is cleared by `PageAppearing` or by
    /// the first camera-idle after `firstTime` is set. While it is set, camera idle closes all
    /// legends and `PageAppearing` leaves the camera where it is.
    /// </summary>
    bool mapClicked = false;
    /// <summary>
    /// While true, the next camera-idle event is consumed without closing legends. It is set again
    /// on `PageDisappearing` and by both timer callbacks.
    /// </summary>
    bool firstTime = true;
    MapLayer selectedLayer = MapLayer.Risk;

    public MapPageModel(ILocationService locationService, INavigationService navigationService, IWebService webService, IDatabaseService databaseService, IRecentSearchService recentSearchService)
    {
        this.locationService = locationService;
        this.navigationService = navigationService;
        this.webService = webService;
        this.recentSearchService = recentSearchService;
        this.databaseService = databaseService;
        // `ConfigureMap` must run first, because the two async void calls after it use `Map`. The
        // constructor returns before either of them finishes.
        ConfigureMap();
        CheckPermission();
        FetchMapOverlays();
    }

    /// <summary>
    /// `numberOfForecastDays` is set before `CurrentDate`, because the `CurrentDate` setter uses it
    /// for the increment button. Example: 5 overlay records give a range of today to today + 4.
    /// </summary>
    private async void FetchMapOverlays()
    {
        MapOverlayObject overlaysObject = await webService.FetchObject<MapOverlayObject>(Constants.API.MapForecast);
        OverlayList = overlaysObject.OverviewMaps;
        numberOfForecastDays = overlaysObject.OverviewMaps.Count - 1;
        CurrentDate = DateTime.Now;
        await SetMapGroundOverlay();
    }

    public override void PageAppearing()
    {
        base.PageAppearing();

        // `CurrentPlace` comes from the shared `ModelLocator`. Without it, only the overlay is
        // reloaded and the camera stays put.
        if (CurrentPlace is not null)
        {
            // Returning from a forecast opened by a tap only clears the flag, so the camera stays
            // on the tapped spot.
            if (!mapClicked)
            {
                if (Preferences.Get(Constants.Preferences.GoToSearchedMapPosition, false))
                {
                    // Moves the map to the searched place once, after a short delay.
                    Application.Current.Dispatcher.StartTimer(TimeSpan.FromMilliseconds(500), ResetZoomAndReloadOverlay);
                    // The preference is cleared right after the timer starts, so the camera jumps
                    // to a searched place only on the first appearance after that search.
                    Preferences.Set(Constants.Preferences.GoToSearchedMapPosition, false);
                }
                else
                {
                    // On Android the overlay is reloaded after a 500 ms delay. On other platforms
                    // nothing is reloaded on this path.
                    if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                        Application.Current.Dispatcher.StartTimer(TimeSpan.FromMilliseconds(500), ReloadOverlay);
                }
            }
            else
            {
                mapClicked = false;
            }
        }
        else
        {
            ConfigureMapNTAsync();
        }

        // Favourite pins are rebuilt on every appearance, so favourites added or removed elsewhere
        // show up. The tap marker with a null Tag is never touched here.
        if (Preferences.Get(Constants.Preferences.ShowFavoritesOnMap, true))
        {
            ShowFavoritesOnMap();
        }
        else
        {
            if (Map.Pins.Any(x => x.Tag is FavoriteMapPin))
            {
                RemoveExistingFavoritesOnMap();
            }
        }
    }

    Maui.GoogleMaps.CameraPosition? latestCameraPosition;
    Maui.GoogleMaps.MapSpan? latestVisibleRegion;
    public override void PageDisappearing()
    {
        latestCameraPosition = Map?.CameraPosition;

        // Makes the camera-idle event that follows the next appearance clear `mapClicked` without
        // closing legends.
        firstTime = true;

        base.PageDisappearing();
    }

    private async Task ConfigureMapNTAsync()
    {
        await SetMapGroundOverlay();
    }

    private void RemoveExistingFavoritesOnMap()
    {
        // `ToList` copies the matching pins before removal, so `Map.Pins` is not changed while the
        // query over it is still being enumerated.
        foreach (var pin in Map.Pins.Where(x => x.Tag is FavoriteMapPin).ToList())
        {
            Map.Pins.Remove(pin);
        }
    }

    private void ShowFavoritesOnMap()
    {
        // The selection is cleared and the old favourite pins are removed before re-adding, so
        // repeated calls never duplicate favourite pins.
        Map.SelectedPin = null;

        var favorites = databaseService.GetAll<Favorite>();

        RemoveExistingFavoritesOnMap();

        foreach (var favorite in favorites)
        {
            var pin = new Pin()
            {
                Label = string.IsNullOrEmpty(favorite.UserDefinedName) ? (string.IsNullOrEmpty(favorite.Title) ? favorite.PostalTown : favorite.Title) : favorite.UserDefinedName,
                Address = AppResources.map_favorite_pin_info_window_subtitle,
                Icon = BitmapDescriptorFactory.FromView(() => new FavoritePinView()),
                Type = PinType.SavedPin,
                Position = new Position(favorite.Lat, favorite.Lng),
                Tag = new FavoriteMapPin() { Favorite = favorite }
            };

            Map.Pins.Add(pin);
        }
    }

    private async void Map_FavoritePinInfoWindowClicked(object sender, InfoWindowClickedEventArgs e)
    {
        // Set before the type check, so returning from any info window skips the camera move in
        // `PageAppearing`.
        mapClicked = true;

        // Only favourite pins carry a FavoriteMapPin tag, but this handler runs for any info
        // window. A tap pin has a null Tag and opens nothing.
        var favorite = e.Pin.Tag as FavoriteMapPin;
        if (favorite == null)
            return;
        IPlace selectedFavoritePlace = favorite.Favorite;
        // The forecast page receives its location only through `ModelLocator.MapForecastLocation`,
        // which must be set before navigating.
        ModelLocator.MapForecastLocation = new Microsoft.Maui.Devices.Sensors.Location(selectedFavoritePlace.Lat, selectedFavoritePlace.Lng);
        await this.navigationService.NavigateToAsync(Route.Forecast);
    }

    private async void CheckPermission()
    {
        // Calls `ShowMyLocationAsync` only when permission was given and the preference allows it.
        // It centres on the default view otherwise, or when `ShowMyLocationAsync` left
        // `gpsEnabled` false.
        await locationService.RequestPermissionAsync();
        bool permissionGiven = await locationService.HasUserGivenLocationPermission();
        bool goToMyPositionOnMap = Preferences.Get(Constants.Preferences.GoToMyPositionOnMap, true);
        if (permissionGiven && goToMyPositionOnMap)
        {
            await ShowMyLocationAsync();
        }

        if (!gpsEnabled || !goToMyPositionOnMap)
        {
            CenterMap();
        }
    }

    private void ConfigureMap()
    {
        // The initial camera fits this fixed box with 50 padding, before any location or centring
        // move happens.
        var bounds = new Bounds(
            southwest: new Position(latitude: 55.32384, longitude: 10.902581),
            northeast: new Position(latitude: 69.08692, longitude: 24.222141));
        Map = new Map()
        {
            MapType = MapType.Hybrid,
            MyLocationEnabled = false,
            InitialCameraUpdate = CameraUpdateFactory.NewBounds(bounds, 50)
        };
        // The built-in zoom buttons are off because zooming goes through `ZoomInCommand` and
        // `ZoomOutCommand`.
        Map.UiSettings.ZoomControlsEnabled = false;
        Map.MapClicked += OnMapClicked;
        Map.InfoWindowClicked += Map_FavoritePinInfoWindowClicked;
        Map.CameraIdled += Map_CameraIdled;
        zoomLevel = Map.CameraPosition.Zoom;

    }

    private void Map_CameraIdled(object sender, CameraIdledEventArgs e)
    {
        // Does nothing until the map has a region. The first idle after `firstTime` is set only
        // clears `mapClicked` and resets the flag.
        if (((Map)sender)?.Region != null)
        {
            if (firstTime)
            {
                mapClicked = false;
                firstTime = false;
                return;
            }

            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                latestCameraPosition = Map?.CameraPosition;
                latestVisibleRegion = Map?.VisibleRegion;
                // Keeps `zoomLevel` equal to the radius in kilometres actually on screen, so the
                // next zoom button press steps from the current view. This happens on Android
                // only.
                zoomLevel = Map?.VisibleRegion.Radius.Kilometers ?? 0;
            }

            // A tap that caused this camera move closes every legend.
            if (mapClicked)
            {
                CloseAllLegends();
            }
        }
    }

    public void CenterMap()
    {
        // Uses a fixed centre with a 580 km radius, and stores the radius so the zoom buttons step
        // from it.
        zoomLevel = 580;
        var center = new Position(62.674, 15.864);
        var distance = Distance.FromKilometers(zoomLevel);
        Map.MoveToRegion(MapSpan.FromCenterAndRadius(center, distance)); //Move Camera
    }
    public IPlace? CurrentPlace => ModelLocator.OverviewForecastPlaceModel;

    //Gets current position
    private async Task ShowMyLocationAsync()
    {
        // Without permission, the user is offered the system settings instead. With a successful
        // fix, the camera moves to a 5 km radius and the device location layer is turned on.
        if (await locationService.HasUserGivenLocationPermission())
        {
            var (succeeded, location) = await locationService.GeoLocationRequest();
            if (succeeded)
            {
                zoomLevel = 5;
                Map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(location.Latitude, location.Longitude), Distance.FromKilometers(zoomLevel)), true);
                // `gpsEnabled` records whether a fix was obtained. `CheckPermission` reads it to
                // decide whether to centre the map.
                gpsEnabled = true;
                Map.MyLocationEnabled = true;
            }
            else
            {
                gpsEnabled = false;
            }
        }
        else
        {
            bool result = await Application.Current.MainPage.DisplayAlert(AppResources.map_alert_title, AppResources.map_alert_message, AppResources.open_settings, AppResources.close);
            if (result)
            {
                var platformService = ViewModelLocator.Resolve<IPlatformService>();
                platformService.OpenSettings();
            }
        }
    }

    private void ZoomOutMap()
    {
        var location = Map.CameraPosition.Target;
        // Doubles the radius around the current camera target. Example: 580 km becomes 1160 km.
        zoomLevel = zoomLevel * 2;

        Map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(location.Latitude, location.Longitude), Distance.FromKilometers(zoomLevel)), true);
    }

    private void ZoomInMap()
    {
        var location = Map.CameraPosition.Target;
        // Halves the radius around the current camera target. Example: 580 km becomes 290 km.
        zoomLevel = zoomLevel * 0.5;

        Map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(location.Latitude, location.Longitude), Distance.FromKilometers(zoomLevel)), true);
    }

    private void OnMapClicked(object sender, MapClickedEventArgs e)
    {
        mapClicked = true;

        // Removes the previous tap marker, meaning any pin with a null Tag, while keeping
        // favourites. At most one tap marker then exists, which `GetMarkerLocation` relies on.
        foreach (var pin in Map.Pins.Where(x => x.Tag is null).ToList())
        {
            Map.Pins.Remove(pin);
        }

        var marker = new Pin
        {
            Position = e.Point,
            Label = string.Empty
        };
        Map.Pins.Add(marker);

        // Reverse geocoding and saving the recent search run on a background task and are not
        // awaited.
        if (RememberLocation)
        {
            Task.Run(async () =>
            {
                var reverseGeocodedLocation = await locationService.ReverseGeoCodeLocation(e.Point.Latitude, e.Point.Longitude);
                var place = new Place(reverseGeocodedLocation.Title, reverseGeocodedLocation.PlaceId);
                await recentSearchService.AddToRecentSearch(place);
            });
        }

        // Runs after the marker is added, because `OpenForecast` reads the marker's position.
        Task.Run(async () => { await OpenForecast(); });
    }

    private async Task OpenForecast()
    {
        ModelLocator.MapForecastLocation = GetMarkerLocation();
        await this.navigationService.NavigateToAsync(Route.Forecast);
    }

    private async Task GetDailyForecastAsync()
    {
        // The URL is built from the language suffix and the marker's latitude and longitude,
        // formatted with a period as the decimal separator.
        var pinLocation = GetMarkerLocation();
        string url = $"{Constants.API.DailyForecast}{webService.LanguageSuffix()}{pinLocation.Latitude.ToStringWithPeriodSeparator()}/{pinLocation.Longitude.ToStringWithPeriodSeparator()}";
        var riskForecastModels = await webService.FetchList<RiskForecastModel>(url);
        foreach (var riskForecast in riskForecastModels)
        {
            // Each forecast date is compared with `CurrentDate` through the same format string. A
            // later match overwrites an earlier one in the shared overview model.
            if (DateTime.Parse(riskForecast.Date).ToString("yyyy-mm-dd") == CurrentDate.Date.ToString("yyyy-mm-dd"))
            {
                ModelLocator.OverviewForecastRiskModel.Forecast = riskForecast;
            }
        }
    }

    private async void GetForeCastNow()
    {
        // Does the same as `GetDailyForecastAsync`, but as async void, so callers cannot await it.
        var pinLocation = GetMarkerLocation();
        string url = $"{Constants.API.DailyForecast}{webService.LanguageSuffix()}{pinLocation.Latitude.ToStringWithPeriodSeparator()}/{pinLocation.Longitude.ToStringWithPeriodSeparator()}";
        var riskForecastModels = await webService.FetchList<RiskForecastModel>(url);
        foreach (var riskForecast in riskForecastModels)
        {
            if (DateTime.Parse(riskForecast.Date).ToString("yyyy-mm-dd") == CurrentDate.Date.ToString("yyyy-mm-dd"))
            {
                ModelLocator.OverviewForecastRiskModel.Forecast = riskForecast;
            }
        }
    }

    private Microsoft.Maui.Devices.Sensors.Location GetMarkerLocation()
    {
        // Callers must have placed a tap marker first. With none, `FirstOrDefault` yields null and
        // reading `Position` throws.
        var tapMarker = Map.Pins.Where(x => x.Tag is null).ToList().FirstOrDefault();
        var lat = tapMarker!.Position.Latitude;
        var lon = tapMarker.Position.Longitude;
        var location = new Microsoft.Maui.Devices.Sensors.Location(lat, lon);
        return location;
    }

    private void OpenSourceTypeListAsync()
    {
        var config = new global::Controls.UserDialogs.Maui.ActionSheetConfig
        {
            Cancel = new global::Controls.UserDialogs.Maui.ActionSheetOption(AppResources.map_datasource_close, null),
            Title = AppResources.map_datasource_title
        };
        // Each layer option sets `selectedLayer` and then redraws through `SetMapGroundOverlay`,
        // which also resets the legends when the layer changes.
        config.Add(AppResources.map_datasource_option_risk, async () =>
        {
            selectedLayer = MapLayer.Risk;
            await SetMapGroundOverlay();
        }, null);
        config.Add(AppResources.map_datasource_option_forest_spread, async () =>
        {
            selectedLayer = MapLayer.ForestFireSpreadRisk;
            await SetMapGroundOverlay();
        }, null);
        config.Add(AppResources.map_datasource_option_forest_spread_daily, async () =>
        {
            selectedLayer = MapLayer.ForestFireSpreadDailyRisk;
            await SetMapGroundOverlay();
        }, null);
        config.Add(AppResources.map_datasource_option_forest_fuel, async () =>
        {
            selectedLayer = MapLayer.ForestFireFuelRisk;
            await SetMapGroundOverlay();
        }, null);
        config.Add(AppResources.map_datasource_option_grass, async () =>
        {
            selectedLayer = MapLayer.GrassRisk;
            await SetMapGroundOverlay();
        }, null);
        // "None" removes the overlay directly, because `SetMapGroundOverlay` has no image for this
        // layer and would leave the old one on the map.
        config.Add(AppResources.map_datasource_option_none, () =>
        {
            selectedLayer = MapLayer.None;
            Map.GroundOverlays.Clear();
            CloseAllLegends();
        }, null);
        // The explanation option only navigates, so the current layer stays selected.
        config.Add(AppResources.map_datasource_option_explanation, async () =>
        {
            await this.navigationService.NavigateToAsync(Route.MapLevelExplanation);
        }, null);
        global::Controls.UserDialogs.Maui.UserDialogs.Instance.ActionSheet(config);
    }

    private async Task SetMapGroundOverlay()
    {
        // The current overlay's tag records the layer and date it was drawn for. An unchanged pair
        // returns early without downloading.
        var activeOverlay = Map.GroundOverlays.FirstOrDefault();
        bool switchingLayers = true;

        if (activeOverlay is not null)
        {
            var layerInfo = (SelectedLayerModel)activeOverlay.Tag;
            if (layerInfo.ActiveLayer == selectedLayer && layerInfo.Date == currentDate.Date)
            {
                return;
            }
            // Without an existing overlay this stays true. If only the date changed, it is false
            // and the open legend flags are kept.
            switchingLayers = layerInfo.ActiveLayer != selectedLayer;
        }

        if (switchingLayers)
        {
            // When switching layers, all legends are closed first, and then only the new layer's
            // legend is opened below. Example: Risk to GrassRisk gives `State` false and
            // `StateGrass` true. A date step on Risk with its legend closed keeps `State` false.
            CloseAllLegends();
        }

        OverlayObject overlayToLoad = null;
        BitmapDescriptor bitmapDescriptor = null;

        foreach (var overlayForDay in OverlayList)
        {
            // Only the record whose date equals `CurrentDate` supplies the image. With no match,
            // `bitmapDescriptor` stays null and the map is left unchanged.
            if (DateTime.Parse(overlayForDay.Date) == CurrentDate.Date)
            {
                overlayToLoad = overlayForDay;
                switch (selectedLayer)
                {
                    case MapLayer.Risk:
                        bitmapDescriptor = await MapHelper.GetGroundOverlayImage(overlayForDay.CombinedRiskUrl);
                        State = switchingLayers || State;
                        break;
                    case MapLayer.ForestFireSpreadRisk:
                        bitmapDescriptor = await MapHelper.GetGroundOverlayImage(overlayForDay.FWIMapURl);
                        StateForest = switchingLayers || StateForest;
                        break;
                    case MapLayer.ForestFireSpreadDailyRisk:
                        bitmapDescriptor = await MapHelper.GetGroundOverlayImage(overlayForDay.FWIDayMapURl);
                        StateDailyForest = switchingLayers || StateDailyForest;
                        break;
                    case MapLayer.ForestFireFuelRisk:
                        bitmapDescriptor = await MapHelper.GetGroundOverlayImage(overlayForDay.HBVMapUrl);
                        StateFuel = switchingLayers || StateFuel;
                        break;
                    case MapLayer.GrassRisk:
                        bitmapDescriptor = await MapHelper.GetGroundOverlayImage(overlayForDay.GRASMapUrl);
                        StateGrass = switchingLayers || StateGrass;
                        break;
                    default:
                        break;
                }
                // Only the daily forest spread layer uses its own legend text. Every other layer
                // uses the default text.
                LegendText = selectedLayer == MapLayer.ForestFireSpreadDailyRisk ? AppResources.fwi_map_legend_text : AppResources.map_legend_text;
            }
        }

        if (bitmapDescriptor != null)
        {
            var groundOverlay = MapHelper.CreateGroundOverlay(overlayToLoad, bitmapDescriptor, selectedLayer, CurrentDate.Date);
            // The old overlay is cleared before adding, so the map holds at most one overlay,
            // which is the one `FirstOrDefault` reads on the next call.
            Map.GroundOverlays.Clear();
            Map.GroundOverlays.Add(groundOverlay);
        }
    }

    private void CloseAllLegends()
    {
        // Each setter also raises `LegendIsVisible`, so the legend container hides as well.
        State = false;
        StateForest = false;
        StateDailyForest = false;
        StateFuel = false;
        StateGrass = false;
    }

    /// <summary>
    /// Returns false so that, when used as a dispatcher timer callback, it runs only once. Moves the
    /// camera to the searched place at the reset zoom.
    /// </summary>
    private bool ResetZoomAndReloadOverlay()
    {
        zoomLevel = 5;
        // Makes the camera-idle event that this move causes get ignored instead of closing
        // legends.
        firstTime = true;
        Map.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(CurrentPlace.Lat, CurrentPlace.Lng), Distance.FromKilometers(zoomLevel)), true);
        // Not awaited, so the overlay reload continues after the callback returns.
        ConfigureMapNTAsync();
        return false;
    }

    /// <summary>
    /// Follows the same one-shot timer contract and only reloads the overlay. The reload returns
    /// early when the layer and date are unchanged.
    /// </summary>
    private bool ReloadOverlay()
    {
        firstTime = true;
        ConfigureMapNTAsync();
        return false;
    }

	/// <summary>
	/// These fields back the five legend flag properties. Only their setters and `CloseAllLegends`
	/// change them.
	/// </summary>
	bool state;
    bool stateForest;
    bool stateDailyForest;
    bool stateFuel;
    bool stateGrass;
}
