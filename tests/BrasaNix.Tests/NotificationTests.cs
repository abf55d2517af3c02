/*
 * Checks push registration and local notices end to end on the app shared by the "phone"
 * collection. Tests drive it with text commands on phone.Host, then read back what the stub API
 * holds for this device through Registration, or inspect the local notification center. The push
 * preferences are global across the collection, so tests clear them with ResetPushSettings before
 * running and again in finally, which stops one test's choices leaking into the next registration.
 * Favourites are added and removed through the database service on the UI thread via OnUi. After a
 * setting or favourite changes, tests poll the API because the new registration can arrive after
 * the command returns.
 */
using static BrasaNix.Tests.PhoneFixture;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using Plugin.LocalNotification;

namespace BrasaNix.Tests;

/// <summary>Push registration, pushed messages and holiday notices (issue 16).</summary>
[Collection("phone")]
public class NotificationTests(PhoneFixture phone)
{
    /// <summary>
    /// The five preferences that shape a registration. Removing each one lets the app fall back to
    /// its defaults, which the first theory row shows are fire ban on and risk threshold 4.
    /// </summary>
    static readonly string[] PushSettings =
    [
        Constants.Preferences.FireProhibitionPushNotification, Constants.Preferences.FireRiskWeighedPushNotification,
        Constants.Preferences.FWIDailyPushNotification, Constants.Preferences.GrassFireRiskPushNotification,
        Constants.Preferences.FireRiskIndexThresholdPushNotification,
    ];

    /// <summary>
    /// One client is shared by every test, and its reads of the stub API block on .Result.
    /// </summary>
    static readonly HttpClient Http = new();

    /// <summary>The registration stubs/Api holds for the phone's device id.</summary>
    static JsonObject Registration() =>
        Http.GetFromJsonAsync<JsonArray>(TestApi.Url + "/v2/Push").Result
            .OfType<JsonObject>().SingleOrDefault(r => (string)r["DeviceId"] == "phone-stand-in-1");


    /// <summary>
    /// Keys are removed rather than set to false, so the app's own defaults apply and the next
    /// registration starts from a known state.
    /// </summary>
    static void ResetPushSettings()
    {
        foreach (var key in PushSettings) Preferences.Remove(key);
    }

    [Fact]
    public void NewTokenIsStoredAndRegisteredWithTheSettingsAndTheFavouritesWithPushOn()
    {
        var db = ViewModelLocator.Resolve<IDatabaseService>();
        var token = "token-" + Guid.NewGuid().ToString("N");
        ResetPushSettings();
        // Only the threshold is set. The test then expects RiskIndex 5 and null FWI and grass
        // indexes, which shows the threshold goes to the weighed alert when nothing else is
        // chosen.
        Preferences.Set(Constants.Preferences.FireRiskIndexThresholdPushNotification, 5);
        OnUi(() =>
        {
            // The first favourite has a user-defined name, and the registration must carry that
            // name ("Stugan") instead of its Title.
            db.AddFavorite(new Favorite { PlaceId = "test-push-on", Title = "Uppsala", UserDefinedName = "Stugan", Lat = 59.8586, Lng = 17.6389, IsPushActive = true });
            db.AddFavorite(new Favorite { PlaceId = "test-push-on-2", Title = "Umeå", Lat = 63.8258, Lng = 20.263, IsPushActive = true });
            // Kiruna leaves IsPushActive unset, so it must stay out of the registered coordinates.
            // The returned value only satisfies the Func overload of OnUi.
            return db.AddFavorite(new Favorite { PlaceId = "test-push-off", Title = "Kiruna", Lat = 67.8558, Lng = 20.2253 });
        });
        try
        {
            // The "token" command hands the app a new push token. The asserts that follow run
            // without polling, so storing the token and registering must both be done when Run
            // returns.
            phone.Host.Run("token " + token);

            Assert.Equal(token, SecureStorage.GetAsync(Constants.PushNotifications.Token).Result);
            Assert.Equal("phone-stand-in-1", SecureStorage.GetAsync(Constants.PushNotifications.DeviceId).Result);
            var registration = Registration();
            Assert.NotNull(registration);
            Assert.Equal(token, (string)registration["PushToken"]);
            Assert.Equal((int)DevicePlatformEnum.Android, (int)registration["DevicePlatform"]);
            Assert.Equal((int)Language.Sv, (int)registration["Language"]);
            Assert.True((bool)registration["FireProhibition"]);
            Assert.Equal(5, (int?)registration["RiskIndex"]);
            Assert.Null(registration["FwiDailyIndex"]);
            Assert.Null(registration["GrassIndex"]);
            // Each coordinate becomes a (Title, Lat, Lon) tuple. The doubles are compared exactly,
            // so any rounding of the favourite's position would fail these checks.
            var places = registration["Coordinates"].AsArray().Select(c => ((string)c["Title"], (double)c["Lat"], (double)c["Lon"])).ToList();
            Assert.Contains(("Stugan", 59.8586, 17.6389), places);
            Assert.Contains(("Umeå", 63.8258, 20.263), places);
            Assert.DoesNotContain(places, p => p.Item1 == "Kiruna");
        }
        finally
        {
            // The favourites are removed in finally so the database shared by the collection holds
            // no test places for later tests.
            OnUi(() =>
            {
                foreach (var id in new[] { "test-push-on", "test-push-on-2", "test-push-off" }) db.RemoveFavorite(id);
                return 0;
            });
            ResetPushSettings();
        }
    }

    /// <summary>The weighed, FWI and grass alerts carry the threshold when on and nothing when off.</summary>
    [Theory]
    [InlineData(null, null, null, null, null, true, 4, null, null)]
    [InlineData(false, false, true, true, 6, false, null, 6, 6)]
    [InlineData(true, false, false, true, 2, true, null, null, 2)]
    public void RegistrationCarriesTheThresholdForEachChosenAlert(bool? fireBan, bool? weighed, bool? fwi, bool? grass, int? threshold,
        bool expectedFireBan, int? expectedRisk, int? expectedFwi, int? expectedGrass)
    {
        ResetPushSettings();
        // A null argument matches neither pattern, so its preference stays removed and keeps the
        // app default. For example, the second row sets fire ban and weighed alerts off, FWI and
        // grass on and threshold 6, and expects RiskIndex null and both FWI and grass set to 6.
        void set(string key, object value)
        {
            if (value is bool b) Preferences.Set(key, b);
            else if (value is int i) Preferences.Set(key, i);
        }
        set(Constants.Preferences.FireProhibitionPushNotification, fireBan);
        set(Constants.Preferences.FireRiskWeighedPushNotification, weighed);
        set(Constants.Preferences.FWIDailyPushNotification, fwi);
        set(Constants.Preferences.GrassFireRiskPushNotification, grass);
        set(Constants.Preferences.FireRiskIndexThresholdPushNotification, threshold);
        try
        {
            // A fresh token makes the app register again under the same device id, so Registration
            // reads this run's settings.
            phone.Host.Run("token token-" + Guid.NewGuid().ToString("N"));

            var registration = Registration();
            Assert.Equal(expectedFireBan, (bool)registration["FireProhibition"]);
            Assert.Equal(expectedRisk, (int?)registration["RiskIndex"]);
            Assert.Equal(expectedFwi, (int?)registration["FwiDailyIndex"]);
            Assert.Equal(expectedGrass, (int?)registration["GrassIndex"]);
        }
        finally
        {
            ResetPushSettings();
        }
    }

    [Fact]
    public void ChangingANotificationSettingRegistersAgain()
    {
        ResetPushSettings();
        var token = "token-" + Guid.NewGuid().ToString("N");
        // The token is registered before any setting changes, so the later poll can tell when a
        // second registration has replaced the first.
        phone.Host.Run("token " + token);
        try
        {
            phone.Host.Run("back");
            phone.Host.Run("tab Mer");
            phone.Host.Run("tap Inställningar");
            // Tapping the grass row turns its switch on. The screen then confirms the weighed
            // switch is off and the slider reads 6.
            var screen = phone.Host.Run("tap Gräsbrandsrisk");
            screen = phone.Host.Run("slide thresholdSlider 6");

            Assert.Contains("switch grassFireRiskSwitch: on", screen);
            Assert.Contains("switch fireRiskWeighedSwitch: off", screen);
            Assert.Contains("slider thresholdSlider: 6", screen);
            JsonObject registration = null;
            // Polls every 100 ms, up to 100 times (about ten seconds), until GrassIndex appears.
            // registration starts as null, so the ?[] operator keeps the first check from
            // dereferencing it.
            for (var wait = 0; wait < 100 && registration?["GrassIndex"] == null; wait++)
            {
                Thread.Sleep(100);
                registration = Registration();
            }
            Assert.Equal(token, (string)registration["PushToken"]);
            Assert.Equal(6, (int?)registration["GrassIndex"]);
            // RiskIndex stays null because the weighed switch is off.
            Assert.Null(registration["RiskIndex"]);
        }
        finally
        {
            // Leaves the settings page so later tests start from a known screen.
            phone.Host.Run("back");
            ResetPushSettings();
        }
    }

    [Fact]
    public void FavouritePushSwitchRegistersAgain()
    {
        var db = ViewModelLocator.Resolve<IDatabaseService>();
        // The Visby favourite is stored with push off, so the first registration must not list it.
        OnUi(() => db.AddFavorite(new Favorite { PlaceId = "test-push-switch", Title = "Visby", Lat = 57.6348, Lng = 18.2948 }));
        ResetPushSettings();
        phone.Host.Run("token token-" + Guid.NewGuid().ToString("N"));
        Assert.DoesNotContain(Registration()["Coordinates"].AsArray(), c => (string)c["Title"] == "Visby");
        try
        {
            var favorites = ViewModelLocator.Resolve<BrasaNix.ViewModels.FavoritesPageModel>();
            OnUi(() =>
            {
                // Runs the favourites page command directly with a model matching the stored
                // favourite, as a tap on its push switch would.
                favorites.OnPushFavoriteTappedCommand.Execute(new FavoritePresentationModel { PlaceId = "test-push-switch", Title = "Visby", Lat = 57.6348, Lng = 18.2948 });
                return 0;
            });

            var registered = false;
            // The same ten-second poll as the settings test, this time waiting for Visby to join
            // the coordinates.
            for (var wait = 0; wait < 100 && !registered; wait++)
            {
                Thread.Sleep(100);
                registered = Registration()["Coordinates"].AsArray().Any(c => (string)c["Title"] == "Visby");
            }
            Assert.True(registered);
        }
        finally
        {
            OnUi(() => { db.RemoveFavorite("test-push-switch"); return 0; });
            ResetPushSettings();
        }
    }

    [Fact]
    public void PushedMessageIsShownAsALocalNotification()
    {
        // The "push" command delivers a message whose title and body are split at " | ".
        phone.Host.Run("push Eldningsförbud | Eldningsförbud gäller nu i Uppsala län");

        // Last is used because delivered notifications pile up over the collection's run, and the
        // newest one is this message.
        var shown = LocalNotificationCenter.Current.DeliveredNotifications.Last();
        Assert.Equal("Eldningsförbud", shown.Title);
        Assert.Equal("Eldningsförbud gäller nu i Uppsala län", shown.Description);
        Assert.Equal(AndroidOption.AndroidPriority.Max, shown.Android.Priority);
    }

    [Fact]
    public void HolidaySwitchSchedulesEachComingNoticeAndCancelsThem()
    {
        // Keeps only the API notices dated after now, since only coming notices can be scheduled.
        var notices = Http.GetFromJsonAsync<JsonArray>(TestApi.Url + "/v2/LocalNotices/sv/").Result
            .Select(n => ((string)n["Title"], (string)n["MainBody"], DateTime.Parse((string)n["Date"])))
            .Where(n => n.Item3 > DateTime.Now).ToList();
        // Holiday notices are told apart by their ids, 100000 to 149999. Ordering by id and
        // comparing with Assert.Equal means the ids must follow the API's order of notices.
        List<(string, string, DateTime)> holidays() => LocalNotificationCenter.Current.PendingNotifications
            .Where(n => n.NotificationId >= 100000 && n.NotificationId < 150000)
            .OrderBy(n => n.NotificationId).Select(n => (n.Title, n.Description, n.Schedule.NotifyTime.Value)).ToList();
        phone.Host.Run("back");
        phone.Host.Run("tab Mer");
        phone.Host.Run("tap Inställningar");
        try
        {
            // The first tap turns the switch off.
            var screen = phone.Host.Run("tap Påminnelser inför helger");

            Assert.Contains("switch holidaySwitch: off", screen);
            // The default given to Get is true, so reading false shows the tap stored an explicit
            // off, and off leaves nothing pending.
            Assert.False(Preferences.Get(Constants.Preferences.LocalNotification, true));
            Assert.Empty(holidays());

            // A second tap turns the switch back on, and every coming notice must then be
            // scheduled again.
            screen = phone.Host.Run("tap Påminnelser inför helger");

            Assert.Contains("switch holidaySwitch: on", screen);
            Assert.NotEmpty(notices);
            Assert.Equal(notices, holidays());
        }
        finally
        {
            // Removing the preference restores the default, which is on, for later tests.
            Preferences.Remove(Constants.Preferences.LocalNotification);
            phone.Host.Run("back");
        }
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void HolidayNoticesAreScheduledAgainAtStartOnlyWhenSwitchedOn(bool on)
    {
        phone.Host.Run("back");
        phone.Host.Run("tab Mer");
        phone.Host.Run("tap Inställningar");
        // For the off case the switch is turned off before the data folder is copied, so the copy
        // holds the off setting.
        if (!on) phone.Host.Run("tap Påminnelser inför helger");
        // The data folder is copied so a second app can start from this state without touching the
        // shared one.
        var copy = MoreTests.CopyData(phone);
        try
        {
            // Turns the shared app back on straight after the copy, leaving it as other tests
            // expect.
            if (!on) phone.Host.Run("tap Påminnelser inför helger");

            // Starts a separate app process on the copy. Its "show" output lists the notifications
            // it schedules at start, each line beginning with "[notification]".
            var output = PhoneProcess.Run(copy, null, "show");

            Assert.Contains("== OverviewPage", output);
            // With the switch on, the notice titled Julafton must be scheduled at start. With it
            // off, no notification line may appear at all.
            if (on) Assert.Contains("[notification] Julafton | Kontrollera brandvarnaren och släck ljusen när du lämnar rummet. at ", output);
            else Assert.DoesNotContain("[notification]", output);
        }
        finally
        {
            Preferences.Remove(Constants.Preferences.LocalNotification);
            phone.Host.Run("back");
            // The copy belongs to this test only, so it is deleted here.
            Directory.Delete(copy, true);
        }
    }
}
