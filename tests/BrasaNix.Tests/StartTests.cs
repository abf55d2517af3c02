/*
 * Checks what the app does at start: the online shell's five tabs, content stored in Swedish with
 * a fetch stamp, onboarding on a first English launch, closing the onboarding, the swap to the
 * offline shell, the fallback start tab, and when content is fetched again. Tests that need a real
 * first start run the phone as a separate process through PhoneProcess with a fresh temp data
 * directory; the rest use the shared host and put preferences and shell state back in finally.
 * Non-public app members are reached by reflection, and shell and model code runs through OnUi.
 */
using static BrasaNix.Tests.PhoneFixture;
using System.Globalization;
using System.Reflection;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Storage;

namespace BrasaNix.Tests;

[Collection("phone")]
public class StartTests(PhoneFixture phone)
{
    [Fact]
    public void OnlineStartShowsTheFiveTabsOfTheShell()
    {
        var screen = phone.Host.Run("show");

        var shell = Assert.IsType<BrasaNix.Navigation.AppShell>(phone.Host.Shell);
        var tabs = shell.Items.SelectMany(item => item.Items).ToList();
        Assert.Equal(
            [Constants.Routes.OverviewTab, Constants.Routes.MapTab, Constants.Routes.FavoritesTab, Constants.Routes.FactsTab, Constants.Routes.MoreTab],
            tabs.Select(t => t.Route));
        // The first screen line is the tab line, where "*" marks the current tab, as in "tabs:
        // *Översikt | Karta | …".
        var tabLine = screen.Split('\n')[0].Trim();
        Assert.Equal("tabs: " + string.Join(" | ", tabs.Select((t, i) => (t == shell.CurrentItem.CurrentItem ? "*" : "") + t.Title)), tabLine);
        Assert.All(tabs, t => Assert.False(string.IsNullOrEmpty(t.Title)));
    }

    [Fact]
    public void StartOnASwedishSystemStoresTheContentInSwedish()
    {
        Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        var screen = phone.Host.Run("tab Fakta");

        Assert.StartsWith("tabs: Översikt | Karta | Favoriter | *Fakta | Mer", screen);
        Assert.Equal("Swedish", Preferences.Get(Constants.Preferences.AppLanguage, null));
        Assert.Equal("sv/", Preferences.Get(Constants.Preferences.UrlLanguage, null));
        Assert.Equal("Swedish", Preferences.Get(Constants.Preferences.LastFetchLanguage, null));
        // LastFetchDate is stored as an invariant-culture string, so it is parsed the same way;
        // its date must be today.
        var stamp = DateTime.Parse(Preferences.Get(Constants.Preferences.LastFetchDate, null), CultureInfo.InvariantCulture);
        Assert.Equal(DateTime.Now.Date, stamp.Date);

        var db = ViewModelLocator.Resolve<IDatabaseService>();
        Assert.NotEmpty(db.GetAll<ActivityExplanationItemModel>());
        Assert.NotEmpty(db.GetAll<RiskLevelExplanationModel>());
        Assert.NotEmpty(db.GetAll<DidYouKnowModel>());
        Assert.NotEmpty(db.GetAll<MovieModel>());
        Assert.NotEmpty(db.GetAll<HowItsDoneModel>());
        var faq = db.GetAll<FAQModel>();
        // The stored FAQ must include the question whose text the app's own resource holds, and
        // every answer must be filled.
        Assert.Contains(faq, f => f.Question == AppResources.map_explanation_grass_firerisk_q);
        Assert.All(faq, f => Assert.NotEmpty(f.Answer));
    }

    [Fact]
    public void FirstLaunchOnAnEnglishSystemOpensTheOnboardingOnce()
    {
        // A new, unique directory holds no stored state, so the process starts as a first launch.
        var dir = Path.Combine(Path.GetTempPath(), "brasanix-first-" + Guid.NewGuid().ToString("N"));
        var english = new Dictionary<string, string> { ["PHONE_CULTURE"] = "en-US" };
        try
        {
            var first = PhoneProcess.Run(dir, english, "tap Next", "tap Next", "tap Next", "tap Next", "tap Get started");
            // Splitting on "> " leaves the start screen at [0] and each command's output after it:
            // [4] follows the fourth "tap Next" and [5] follows "tap Get started".
            var steps = first.Split("> ");

            Assert.Contains("tabs: *Overview | Map | Favourites | Facts | More", steps[0]);
            Assert.Contains("== modal OnboardingPage ==", steps[0]);
            Assert.Contains("- Welcome |", steps[0]);
            Assert.Contains("[Get started]", steps[4]);
            Assert.DoesNotContain("OnboardingPage", steps[5]);
            Assert.Contains("== OverviewPage ==", steps[5]);

            // A second start on the same directory must not show the onboarding, so finishing it
            // in the first start was stored.
            var second = PhoneProcess.Run(dir, english, "show");
            Assert.DoesNotContain("OnboardingPage", second);
            Assert.Contains("== OverviewPage ==", second);
        }
        finally
        {
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }

    [Fact]
    public void OnboardingClosesFromItsButtonAndFromASwipeBackToTheStart()
    {
        Steps.Home(phone.Host, Constants.Routes.OverviewTab);

        var opened = phone.Host.Run($"go {Constants.Routes.Onboarding}");
        Assert.Contains("== modal OnboardingPage ==", opened);
        // The close button shuts the onboarding modal.
        var closed = phone.Host.Run("tap Stäng");
        Assert.DoesNotContain("OnboardingPage", closed);

        phone.Host.Run($"go {Constants.Routes.Onboarding}");
        phone.Host.Run("tap Nästa");
        var second = phone.Host.Run("show");
        Assert.Contains("== modal OnboardingPage ==", second);
        // The carousel loops: swiping on from the last screen comes back to the first and closes.
        var model = (BrasaNix.ViewModels.OnboardingPageModel)phone.Host.CurrentPage.BindingContext;
        // The position is set on the model through OnUi, the same change a swipe back to the first
        // screen makes.
        OnUi(() => model.Position = 0);
        Assert.DoesNotContain("OnboardingPage", phone.Host.Run("show"));
    }

    [Fact]
    public void NetworkLossSwapsToTheOfflineShellAndBack()
    {
        Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        try
        {
            phone.Host.Run("offline");
            Assert.IsType<BrasaNix.Navigation.AppShell_offline>(phone.Host.Shell);
            var offline = phone.Host.Run("tab Ingen anslutning");
            Assert.StartsWith("tabs: *Ingen anslutning | Fakta | Om", offline);
            Assert.Contains("== OfflineStartPage ==", offline);

            var facts = phone.Host.Run("tap Läs fakta om brand");
            Assert.StartsWith("tabs: Ingen anslutning | *Fakta | Om", facts);
            Assert.Contains("== FactsPage ==", facts);
            Assert.Contains("- Vanliga frågor", facts);
        }
        finally
        {
            phone.Host.Run("tab Ingen anslutning");
            // The host goes back online in finally and must show the online shell on the overview
            // tab, the state later tests expect.
            var online = phone.Host.Run("online");
            Assert.IsType<BrasaNix.Navigation.AppShell>(phone.Host.Shell);
            Assert.StartsWith("tabs: *Översikt", online);
        }
    }

    /// <summary>A chosen start tab is shown at the next start (SettingsTests); an unknown or missing one falls back to the overview.</summary>
    [Theory]
    [InlineData("nowhere")]
    [InlineData(null)]
    public void TheShellOpensOnTheOverviewWithoutAKnownStartTab(string startTab)
    {
        try
        {
            if (startTab == null) Preferences.Remove(Constants.Preferences.StartTabRoute);
            else Preferences.Set(Constants.Preferences.StartTabRoute, startTab);

            string route = null;
            // A newly built AppShell picks its tab from the stored preference; with an unknown or
            // no value it must land on the overview tab.
            OnUi(() => route = new BrasaNix.Navigation.AppShell().CurrentItem.CurrentItem.Route);

            Assert.Equal(Constants.Routes.OverviewTab, route);
        }
        finally
        {
            Preferences.Remove(Constants.Preferences.StartTabRoute);
        }
    }

    /// <summary>
    /// A Swedish stamp 0 or 1 day old is kept, 2 days old is fetched again, an English stamp is
    /// fetched again even when fresh, and no stamp (null language, days unused) always fetches.
    /// </summary>
    public static TheoryData<int, string, bool> Stamps => new()
    {
        // days since the last fetch, language of the fetched content, fetched again
        { 0, "Swedish", false },
        { 1, "Swedish", false },
        { 2, "Swedish", true },
        { 0, "English", true },
        { -1, null, true },
    };

    [Theory]
    [MemberData(nameof(Stamps))]
    public void ContentIsFetchedAgainWhenTheStampIsOldOrInAnotherLanguage(int daysAgo, string language, bool fetched)
    {
        Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        var db = ViewModelLocator.Resolve<IDatabaseService>();
        try
        {
            // Movies are removed first, so finding any afterwards shows a fetch took place.
            OnUi(() => db.RemoveAll<MovieModel>());
            if (language == null)
            {
                Preferences.Remove(Constants.Preferences.LastFetchDate);
                Preferences.Remove(Constants.Preferences.LastFetchLanguage);
            }
            else
            {
                // A daysAgo of 2 stores now minus two days as an invariant-culture string, the
                // form the app parses.
                Preferences.Set(Constants.Preferences.LastFetchDate, DateTime.Now.AddDays(-daysAgo).ToString(CultureInfo.InvariantCulture));
                Preferences.Set(Constants.Preferences.LastFetchLanguage, language);
            }

            // CheckLastFetch is a non-public instance method of App, so it is invoked by
            // reflection through OnUi; the "show" after it runs the host once more before the
            // database is read.
            OnUi(() => typeof(App).GetMethod("CheckLastFetch", BindingFlags.Instance | BindingFlags.NonPublic)!.Invoke(phone.Host.App, null));
            phone.Host.Run("show");

            Assert.Equal(fetched, db.GetAll<MovieModel>().Count > 0);
            if (fetched)
                Assert.Equal("Swedish", Preferences.Get(Constants.Preferences.LastFetchLanguage, null));
        }
        finally
        {
            // Fetching again in finally restores the movies and the stamp for later tests.
            OnUi(((App)phone.Host.App).FetchNewData);
            phone.Host.Run("show");
        }
    }
}
