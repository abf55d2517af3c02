/*
 * Test page that drives a web map hosted in a WebView by evaluating JavaScript functions.
 * EnableTracking starts a one-second timer. On each tick, the timer takes the next position from
 * Helpers.Location and passes it, with the bearing and zoom, to the script's updateMap function.
 * Two switches control whether the map is initialised and whether it is sized to show. A
 * CacheRouteMessage can replace the cached route, and a test hook can set it directly.
 */
using BrasaNix.Helpers;
using BrasaNix.Messages;
using CommunityToolkit.Mvvm.Messaging;

namespace BrasaNix.Pages;

public partial class TestMaps
{
    private Location? _currentLocation;
    private List<Location>? _cachedRoute;
    private bool _loading;
    private bool _isTracking;
    /// <summary>
    /// System.Timers.Timer raises Elapsed on a thread-pool thread, so each tick's script call
    /// starts off the UI thread.
    /// </summary>
    private readonly System.Timers.Timer _locationTimer;
    private double _currentBearing;
    /// <summary>
    /// Zoom level sent with every updateMap call; it starts at 17.
    /// </summary>
    private int _currentZoom = 17;
    private const int MinZoom = 15;
    private const int MaxZoom = 21;

    public TestMaps()
    {
        InitializeComponent();

        // AutoReset defaults to true, so the timer keeps firing every 1000 ms until it is stopped.
        _locationTimer = new System.Timers.Timer(1000); // 1 Hz
        _locationTimer.Elapsed += async (s, e) => await InvokeMapsJS("updateMap");

        RequestLocationAccess();

        // Registrar para recibir el mensaje desde MapePage
        WeakReferenceMessenger.Default.Register<CacheRouteMessage>(this, async (r, m) =>
        {
            // A null or empty route is ignored, so any previously cached route and location are
            // kept.
            if (m.Value == null || m.Value.Count == 0)
                return;

            _cachedRoute = m.Value;
            // The first point of the received route becomes the current location.
            _currentLocation = _cachedRoute.FirstOrDefault();
        });
    }


    private async Task InvokeMapsJS(string action)
    {
        if (MapView.WebView != null)
        {
            switch (action)
            {
                case "init":
                    // FormattableString.Invariant keeps '.' as the decimal separator in any
                    // culture. For example, 40.4 stays 40.4 rather than becoming 40,4, which the
                    // script would read as two arguments.
                    await MapView.WebView.EvaluateJavaScriptAsync(FormattableString.Invariant($"init({Helpers.Location.Latitude},{Helpers.Location.Longitude},{Helpers.Location.HasBearing})"));
                    break;

                case "updateMap":
                {
                    // The _loading flag stops a tick from starting while the previous update is
                    // still awaiting the script.
                    if (_loading || !_isTracking)
                        break;
                    
                    // The location is read before the flag is set, or it would always be the
                    // last known one.
                    (var lat, var lng, _currentBearing) = await GetCurrentLocation();
                    _loading = true;
                    
                    // The values are written with the invariant culture so decimals survive in the
                    // script call.
                    await MapView.WebView.EvaluateJavaScriptAsync(FormattableString.Invariant($"updateMap({lat}, {lng},{_currentBearing}, {_currentZoom})"));
                    _loading = false;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// While an update is in flight, this returns the helper's current latitude, longitude and
    /// bearing without advancing; otherwise Next() supplies the following position.
    /// </summary>
    public async Task<(double Latitude,double Longitude, double Bearing)> GetCurrentLocation()
    {
        if (_loading)
            return (Helpers.Location.Latitude, Helpers.Location.Longitude, Helpers.Location.Bearing);

        var nextLocation = Helpers.Location.Next();

        return nextLocation;
    }

    public void EnableTracking()
    {
        // The flag is set before the timer starts so the first tick is not skipped.
        _isTracking = true;
        _locationTimer.Start();
    }

    /// <summary>
    /// Only the flag is cleared; the timer keeps ticking, and each tick returns early in
    /// InvokeMapsJS.
    /// </summary>
    public void DisableTracking() => _isTracking = false;

    private async void OnEntryTextChanged(object sender, TextChangedEventArgs e)
    {
        if (MapView.WebView != null)
        {
            // Every text change adds a marker with the fixed argument 4, whatever the entered text
            // is.
            await MapView.WebView.EvaluateJavaScriptAsync("addMarker(4)");
        }
    }

    public void SetCachedLocationForTesting(Location loc)
    {
        _currentLocation = loc;
        // The bearing set here is overwritten by the next updateMap tick.
        _currentBearing = 1;
        _cachedRoute = [loc];
    }

    /// <summary>
    /// The call is not awaited and still honours the _loading and _isTracking checks.
    /// </summary>
    public void ForceUpdate() => _ = InvokeMapsJS("updateMap");

    // PERMISOS
    public void RequestLocationAccess() => new LocationPermission().RequestLocationAccess();

    bool _tutorialActivated;
    bool _visible;
    /// <summary>
    /// While true, the first visibility toggle only applies sizes and does not initialise the map.
    /// </summary>
    bool _startupValues = true;

    private async void SwitchChangedAsync(object sender, ToggledEventArgs e)
    {
        _tutorialActivated = e.Value;

        if (_tutorialActivated)
            _ = InvokeMapsJS("init");
        else
            Dispatcher.Dispatch(async () => await InvokeMapsJS("destroy"));

        // Sizes are reapplied after every toggle so the view matches both flags.
        DisplayVisibility();
    }

    private async void VisibleSwitchChangedAsync(object sender, ToggledEventArgs e)
    {
        _visible = e.Value;

        DisplayVisibility();
        
        if (_startupValues)
        {
            _startupValues = false;
            return;
        }

        // After the first toggle, flipping visibility either way initialises the map if it is not
        // already active.
        if (_tutorialActivated == false)
        {
            _tutorialActivated = true;
            _ = InvokeMapsJS("init");
        }
    }

    private async void DisplayVisibility()
    {
        // The map is shown at 275 by 275 only when both flags are set; otherwise it collapses to 0
        // by 0, and the tutorial-map element's CSS follows the view size.
        if (_tutorialActivated && _visible)
        {
            MapView.WidthRequest = 275;
            MapView.HeightRequest = 275;
            if (MapView.WebView != null)
                await MapView.WebView.EvaluateJavaScriptAsync("$('#tutorial-map').css('width', '100%'); $('#tutorial-map').css('height', '100%');");
        }
        else
        {
            MapView.WidthRequest = 0;
            MapView.HeightRequest = 0;
            if (MapView.WebView != null)
                await MapView.WebView.EvaluateJavaScriptAsync("$('#tutorial-map').css('width', '0px'); $('#tutorial-map').css('height', '0px');");
        }
    }
}
