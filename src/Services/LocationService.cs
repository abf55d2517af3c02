/*
 * Handles the app's location work: asking for permission, reading the device position and turning
 * coordinates into addresses. Reverse geocoding builds a geocode URL from the coordinates and the
 * current language code and fetches it through the injected web service. RequestPermissionAsync
 * uses the injected popup navigation to show an explanation popup at most once, recorded in
 * Preferences, before asking the system. Position reads try a fresh fix, then the last known one,
 * and show an alert on errors.
 */
using System;
using System.Threading.Tasks;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Platforms;
using BrasaNix.Resources.Translations;
using BrasaNix.Views;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Storage;
using Mopups.Interfaces;
using Mopups.Pages;

namespace BrasaNix.Services
{
    public class LocationService : ILocationService
    {
        readonly IPopupNavigation _popupNavigation;
        readonly IWebService _webService;

        public LocationService(IPopupNavigation popupNavigation, IWebService webService)
        {
            _popupNavigation = popupNavigation;
            _webService = webService;
        }

        public async Task<GoogleReverseGeocoding> ReverseGeoCodeLocation(double latitude, double longitude)
        {
            // InvariantCulture already writes a dot as the decimal separator. Inside the URL the
            // comma separates latitude from longitude, so a decimal comma would break the pair.
            var lat = latitude.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", ".");
            var lng = longitude.ToString(System.Globalization.CultureInfo.InvariantCulture).Replace(",", ".");

            var uri = Constants.API.GoogleGeocode + lat + "," + lng + "&language=" + LocaleHelper.CurrentLanguageCode() + "&sensor=false&key=YOUR_GOOGLE_MAPS_API_KEY";

            var result = await _webService.FetchObject<GoogleReverseGeocoding>(uri);
            return result;
        }

        public async Task<GoogleReverseGeocoding> ReverseGeocodeMyPosition()
        {
            var (didGetPosition, position) = await GeoLocationRequest();

            // Null means no position was read; GeoLocationRequest has already shown any alert.
            if (!didGetPosition)
            {
                return null;
            }

            // Interpolation uses the current culture, so with decimal commas 59.33 becomes
            // "59,33". The Replace turns it back into "59.33" before it joins the URL.
            var currentlatitude = $"{position.Latitude}".Replace(",", ".");
            var currentlongitude = $"{position.Longitude}".Replace(",", ".");
            var uri = Constants.API.GoogleGeocode + currentlatitude + "," + currentlongitude + "&language=" + LocaleHelper.CurrentLanguageCode() + "&sensor=false&key=YOUR_GOOGLE_MAPS_API_KEY";

            var result = await _webService.FetchObject<GoogleReverseGeocoding>(uri);

            return result;
        }

        // Shows the explanation popup once before asking for permission to use location services while the app is in use
        public async Task<PermissionStatus> RequestPermissionAsync()
        {
            var locationPermissionExplanationAcknowledged = Preferences.Get(Constants.Preferences.LocationPermissionExplanationAcknowledged, false);
            // The popup is shown at most once, and only while permission is missing. PushAsync
            // returns once it is shown, so the flag is saved and the system asked only after it
            // has closed.
            if (!await HasUserGivenLocationPermission() && !locationPermissionExplanationAcknowledged)
            {
                var popup = new Views.PopupPage();
                var closed = new TaskCompletionSource();
                void OnPopped(object sender, Mopups.Events.PopupNavigationEventArgs args)
                {
                    if (args.PopupPage == popup)
                        closed.TrySetResult();
                }
                // The handler is subscribed before PushAsync, so a close that happens right away
                // still completes the task. The PopupPage check ignores other popups that close
                // meanwhile.
                _popupNavigation.Popped += OnPopped;
                await _popupNavigation.PushAsync(popup);
                await closed.Task;
                _popupNavigation.Popped -= OnPopped;

                // The flag is stored however the popup was closed, so later calls skip the popup
                // and go straight to the system request.
                Preferences.Set(Constants.Preferences.LocationPermissionExplanationAcknowledged, true);
            }

            // With location services off, Disabled is returned without showing a system permission
            // prompt.
            if (!IsLocationServicesEnabled())
            {
                return PermissionStatus.Disabled;
            }

            return await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
        }

        public async Task<PermissionStatus> SimpleRequestPermissionAsync()
        {
            if (!IsLocationServicesEnabled())
            {
                return PermissionStatus.Disabled;
            }

            return await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
        }

        public async Task<bool> HasUserGivenLocationPermission()
        {
            var locationServicesEnabled = IsLocationServicesEnabled();
            var status = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();

            // Granted permission still yields false while location services are turned off.
            return locationServicesEnabled && status == PermissionStatus.Granted;
        }

        private static bool IsLocationServicesEnabled()
        {
            // A new PlatformService is created for every check.
            var platformService = new PlatformService();
            return platformService.IsLocationServicesEnabled();
        }

        public async Task<(bool, Microsoft.Maui.Devices.Sensors.Location)> GeoLocationRequest()
        {
            Microsoft.Maui.Devices.Sensors.Location location = new Microsoft.Maui.Devices.Sensors.Location(0, 0);
            // Medium accuracy, with a 10 second timeout.
            var request = new GeolocationRequest(GeolocationAccuracy.Medium, TimeSpan.FromSeconds(10));
            
            try
            {
                location = await Geolocation.GetLocationAsync(request);

                if (location != null)
                {
                    return (true, location);
                }

                // Without a fresh fix, the cached last known position is used; if that is null
                // too, the result is (false, null).
                location = await Geolocation.GetLastKnownLocationAsync();

                return (location != null, location);
            }
            catch (FeatureNotEnabledException)
            {
                await DisplayLocationDeniedAlert();
            }
            catch (Exception)
            {
                await DisplayLocationDeniedAlert();
            }

            // After an error, location still holds the initial (0, 0) value, or null if
            // GetLastKnownLocationAsync threw. Callers must rely on the bool, not the location.
            return (false, location);
        }

        private static async Task DisplayLocationDeniedAlert()
        {
            // No alert is shown when there is no current application or main page.
            if (Application.Current?.MainPage == null)
            {
                return;
            }

            // The title comes from the app's resources and the body from per-platform instructions
            // for enabling location access.
            await Application.Current.MainPage.DisplayAlert(AppResources.location_access_denied, PlatformHelper.GetLocationAccessInstructions(), "OK");
        }
    }
}
