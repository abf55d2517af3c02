/*
 * Tests the settings page: switching language, the start tab and two map switches, each checked
 * both on screen and in the stored Preferences. Settings() goes back, returns to the More tab and
 * taps the settings entry, returning that screen; every test starts from it and in finally removes
 * or resets what it changed, because the phone host is shared across the "phone" collection.
 * StoredFaqTitles reads the database through OnUi and ApiFaqTitles reads the same list straight
 * from the API, so comparing them shows which language the app stored.
 */
using static BrasaNix.Tests.PhoneFixture;
using BrasaNix.Helpers;
using BrasaNix.Messages;
using BrasaNix.Models;
using BrasaNix.Services;
using BrasaNix.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;

namespace BrasaNix.Tests;

/// <summary>The settings page: language, start tab and the map switches (issue 15).</summary>
[Collection("phone")]
public class SettingsTests(PhoneFixture phone)
{

    string Settings()
    {
        // The first back leaves whatever page the previous test left open before going to the More
        // tab.
        phone.Host.Run("back");
        Steps.Home(phone.Host, Constants.Routes.MoreTab);
        return phone.Host.Run("tap Inställningar");
    }

    static List<string> StoredFaqTitles() =>
        OnUi(() => ViewModelLocator.Resolve<IDatabaseService>().GetAll<FAQModel>().Select(f => f.Title).ToList());

    static List<string> ApiFaqTitles(string language) =>
        OverviewSteps.Api(Constants.API.FAQ + language + "/").Select(f => (string)f["Title"]).ToList();

    [Fact]
    public void SwitchingToEnglishStoresItTellsTheAppAndFetchesTheContentInEnglish()
    {
        var sent = new List<string>();
        var listener = new object();
        // Each ChangedLanguageMessage value is recorded under a lock, so the test can check that
        // exactly one "English" message was sent.
        WeakReferenceMessenger.Default.Register<object, ChangedLanguageMessage>(listener, (_, message) => { lock (sent) sent.Add(message.Value); });
        var screen = Settings();
        Assert.Contains("(x) Svenska", screen);
        try
        {
            screen = phone.Host.Run("tap Engelska");

            Assert.Equal("English", Preferences.Get(Constants.Preferences.AppLanguage, null));
            Assert.Equal("en/", Preferences.Get(Constants.Preferences.UrlLanguage, null));
            Assert.Equal(["English"], sent);
            Assert.StartsWith("tabs: *Overview | Map | Favourites | Facts | More", screen);
            Assert.Equal(ApiFaqTitles("en"), StoredFaqTitles());
            // The shells shown on a connectivity change are in the chosen language too.
            Assert.StartsWith("tabs: *No connection", phone.Host.Run("offline"));
            Assert.StartsWith("tabs: *Overview | Map", phone.Host.Run("online"));
            phone.Host.Run("tab More");
            screen = phone.Host.Run("tap Settings");
            Assert.Contains("(x) English", screen);
            Assert.Contains("( ) Swedish", screen);
        }
        finally
        {
            phone.Host.Run("tab More");
            phone.Host.Run("tap Settings");
            // The English settings page is reached by its English labels; tapping Swedish restores
            // the language, and the checks after finally confirm Swedish content was stored again.
            phone.Host.Run("tap Swedish");
            // The listener is unregistered so later language changes are not recorded into this
            // list.
            WeakReferenceMessenger.Default.UnregisterAll(listener);
        }
        Assert.Equal("Swedish", Preferences.Get(Constants.Preferences.AppLanguage, null));
        Assert.Equal(ApiFaqTitles("sv"), StoredFaqTitles());
    }

    [Fact]
    public void StartTabChosenIsTheTabShownAtTheNextStart()
    {
        Settings();
        string copy = null;
        try
        {
            var screen = phone.Host.Run("tap Karta");
            // The regex checks the picker now shows Karta chosen among its three options.
            Assert.Matches(@"picker picker : Karta \{Översikt \| Karta \| Favoriter\}", screen);
            // A separate process started in this directory gives a real restart that reads the
            // stored start tab, without disturbing the shared host; finally deletes the directory.
            copy = MoreTests.CopyData(phone);

            var output = PhoneProcess.Run(copy, null, "show");

            Assert.StartsWith("tabs: Översikt | *Karta | Favoriter | Fakta | Mer", output.TrimStart());
            Assert.Contains("== MapPage", output);
        }
        finally
        {
            Preferences.Remove(Constants.Preferences.StartTabRoute);
            Steps.Home(phone.Host, Constants.Routes.MoreTab);
            if (copy != null) Directory.Delete(copy, true);
        }
    }

    [Fact]
    public void FavouritesOnTheMapFollowTheirSwitch()
    {
        var db = ViewModelLocator.Resolve<IDatabaseService>();
        // The favourite gets a fixed PlaceId so finally can remove it by that id, through OnUi
        // like the other database calls here.
        OnUi(() => db.AddFavorite(new Favorite { PlaceId = "test-map-pin", Title = "Mora", UserDefinedName = "Fäboden", Lat = 61.0048, Lng = 14.5378 }));
        try
        {
            Settings();
            var screen = phone.Host.Run("tap Visa favoriter på kartan");
            Assert.Contains("Visa favoriter på kartan\nswitch: off", screen.ReplaceLineEndings("\n"));
            // Get defaults to true, so a missing key counts as on; after one tap the stored value
            // must be false.
            Assert.False(Preferences.Get(Constants.Preferences.ShowFavoritesOnMap, true));
            Assert.DoesNotContain("Fäboden", phone.Host.Run("tab Karta"));

            phone.Host.Run("tab Mer");
            screen = phone.Host.Run("tap Visa favoriter på kartan");
            Assert.Contains("Visa favoriter på kartan\nswitch: on", screen.ReplaceLineEndings("\n"));
            // The map line must list a pin count with the favourite's own name among the pins.
            Assert.Matches(@"map[^\n]*: \d+ pins \(.*Fäboden.*\)", phone.Host.Run("tab Karta"));
        }
        finally
        {
            // Removing the key brings the switch back to its default.
            Preferences.Remove(Constants.Preferences.ShowFavoritesOnMap);
            // The lambda returns 0 so it fits the value-returning form of OnUi.
            OnUi(() => { db.RemoveFavorite("test-map-pin"); return 0; });
            phone.Host.Run("tab Karta");
            Steps.Home(phone.Host, Constants.Routes.MoreTab);
        }
    }

    /// <summary>A map opened with the switch on goes to the phone's position (Stockholm), else it shows all Sweden.</summary>
    [Theory]
    [InlineData(true, 59.3293, 18.0686)]
    [InlineData(false, 62.674, 15.864)]
    public void NewMapGoesToMyPositionOnlyWhenSwitchedOn(bool on, double latitude, double longitude)
    {
        Settings();
        try
        {
            // The switch is on by default, so only the off case taps it.
            if (!on)
            {
                var screen = phone.Host.Run("tap Visa min position när kartan öppnas");
                Assert.Contains("Visa min position när kartan öppnas\nswitch: off", screen.ReplaceLineEndings("\n"));
            }

            // The map page's model is made once per start; a new one stands for the next start.
            var map = OnUi(() => new MapPageModel(ViewModelLocator.Resolve<ILocationService>(), ViewModelLocator.Resolve<INavigationService>(),
                ViewModelLocator.Resolve<IWebService>(), ViewModelLocator.Resolve<IDatabaseService>(), ViewModelLocator.Resolve<IRecentSearchService>())).Map;
            // Waits up to 50 × 100 ms = 5 s for the visible radius to fall to 600 km or less; in
            // the off case the map may keep its wide view and the loop then runs its full time.
            for (var wait = 0; wait < 50 && map.VisibleRegion.Radius.Kilometers > 600; wait++) Thread.Sleep(100);

            // Centres are compared to three decimal places.
            Assert.Equal(latitude, map.VisibleRegion.Center.Latitude, 3);
            Assert.Equal(longitude, map.VisibleRegion.Center.Longitude, 3);
        }
        finally
        {
            Preferences.Remove(Constants.Preferences.GoToMyPositionOnMap);
            Steps.Home(phone.Host, Constants.Routes.MoreTab);
        }
    }
}
