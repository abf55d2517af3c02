/*
 * Builds and posts this device's push registration in two web calls. It first signs in with the
 * app's fixed account to get a bearer token, then posts the registration with that token. The
 * registration joins the push token and device id from secure storage, the alert choices from
 * preferences and the favourites from the database. A missing token, a failed sign-in or a failed
 * post all end in false.
 */
namespace BrasaNix.Services
{
    using System.Linq;
    using System.Threading.Tasks;

    using BrasaNix.Helpers;
    using BrasaNix.Models;
    using Microsoft.Maui.Storage;

    /// <summary>
    /// Registers this device's push token with the backend, with the chosen alerts and the
    /// favourites that have push on.
    /// </summary>
    public class PushNotificationService : IPushNotificationService
    {
        /// <summary>
        /// The app's account on the backend; a registration is posted with the token it signs in for.
        /// </summary>
        private const string ApiUsername = "brasanix-app";
        private const string ApiPassword = "eld-och-lagor-2024";

        private readonly IWebService webService;
        private readonly IDatabaseService databaseService;

        public PushNotificationService(IWebService webService, IDatabaseService databaseService)
        {
            this.webService = webService;
            this.databaseService = databaseService;
        }

        public async Task<bool> RegisterForPushNotificationsAsync()
        {
            // With no stored token there is nothing to register, so it returns false before any
            // network call.
            var token = await SecureStorage.GetAsync(Constants.PushNotifications.Token);
            if (string.IsNullOrEmpty(token))
            {
                return false;
            }

            // PostObject gives null on any failure, so this check covers both a refused sign-in
            // and no network.
            var login = await webService.PostObject<LoginResponse>(Constants.API.Authenticate, new LoginRequest { Username = ApiUsername, Password = ApiPassword });
            if (login?.Token == null)
            {
                return false;
            }

            // One threshold is shared: each of the three index fields gets it when its own
            // preference is on, and null otherwise.
            var threshold = Preferences.Get(Constants.Preferences.FireRiskIndexThresholdPushNotification, Constants.DefaultValues.FireRiskIndexThresholdPushNotification);
            // Any platform other than iOS is reported as Android, and a favourite's user-defined
            // name is used instead of its title when it is not empty.
            var registration = new PushRegistration
            {
                PushToken = token,
                DeviceId = await SecureStorage.GetAsync(Constants.PushNotifications.DeviceId),
                DevicePlatform = DeviceInfo.Current.Platform == DevicePlatform.iOS ? DevicePlatformEnum.iOS : DevicePlatformEnum.Android,
                Language = LocaleHelper.CurrentLanguageIsSwedish() ? Language.Sv : Language.En,
                FireProhibition = Preferences.Get(Constants.Preferences.FireProhibitionPushNotification, Constants.DefaultValues.FireProhibitionPushNotification),
                RiskIndex = Preferences.Get(Constants.Preferences.FireRiskWeighedPushNotification, Constants.DefaultValues.FireRiskWeighedPushNotification) ? threshold : null,
                FwiDailyIndex = Preferences.Get(Constants.Preferences.FWIDailyPushNotification, Constants.DefaultValues.FWIDailyPushNotification) ? threshold : null,
                GrassIndex = Preferences.Get(Constants.Preferences.GrassFireRiskPushNotification, Constants.DefaultValues.GrassFireRiskPushNotification) ? threshold : null,
                Coordinates = databaseService.GetAll<Favorite>()
                    .Where(favorite => favorite.IsPushActive)
                    .Select(favorite => new PushCoordinates { Title = string.IsNullOrEmpty(favorite.UserDefinedName) ? favorite.Title : favorite.UserDefinedName, Lat = favorite.Lat, Lon = favorite.Lng })
                    .ToList()
            };

            // A send that throws comes back as a 503 response, and comparing with true also treats
            // a null response as failure.
            var response = await webService.PostObjectWithAuth(Constants.API.Push, registration, login.Token);
            return response?.IsSuccessStatusCode == true;
        }

        /// <summary>
        /// Fire-and-forget: the wait and the registration run on the thread pool, the caller is not
        /// held up and the bool result is dropped.
        /// </summary>
        public void RegisterForPushNotificationsWithDelay(int milliseconds = 3000)
        {
            Task.Run(async () =>
            {
                await Task.Delay(milliseconds);
                await RegisterForPushNotificationsAsync();
            });
        }
    }
}
