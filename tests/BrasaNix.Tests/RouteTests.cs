/*
 * Checks that each navigation route of the app's online and offline shells opens a page with
 * visible content and no logged error. Each test closes leftover modals, captures a hand-over
 * closure from the overview page, then calls Open for every route. Open reruns that closure so the
 * page finds the models its callers would have set in ModelLocator, drives the host's "go" command
 * while capturing console output, and returns a failure text or null. After each route, Open
 * closes modals and pops the tab's stack back to its root, so every route starts from the same
 * state.
 */
using System.Reflection;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;
using BrasaNix.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices.Sensors;

namespace BrasaNix.Tests;

[Collection("phone")]
public class RouteTests(PhoneFixture phone)
{
    /// <summary>
    /// Routes the offline test opens; the online test instead reads the whole route registry from
    /// Routing.
    /// </summary>
    static readonly string[] OfflineRoutes =
    [
        Constants.Routes.About, Constants.Routes.MoreTab, Constants.Routes.Settings, Constants.Routes.Onboarding,
        Constants.Routes.SearchFacts, Constants.Routes.FAQ, Constants.Routes.HowItsDone, Constants.Routes.DidYouKnow,
        Constants.Routes.Movies, Constants.Routes.ActivityExplanation, Constants.Routes.ActivityExplanationDetails,
        Constants.Routes.FAQDetail, Constants.Routes.DidYouKnowDetail, Constants.Routes.HowItsDoneDetail,
        Constants.Routes.MoviesDetail, Constants.Routes.FireProhibition, Constants.Routes.RiskLevelExplanation,
        Constants.Routes.Contact,
    ];

    [Fact]
    public void EveryRouteOfTheOnlineShellOpensWithContent()
    {
        CloseModals();
        var handOver = HandOverFromTheOverview();
        Assert.IsType<BrasaNix.Navigation.AppShell>(phone.Host.Shell);
        // Routing keeps its registered routes behind the non-public static GetRouteKeys, so
        // reflection lists every route the shell registered; the count of 29 pins that list, so
        // adding or removing a route means changing this number.
        var routes = ((IEnumerable<string>)typeof(Routing).GetMethod("GetRouteKeys", BindingFlags.Static | BindingFlags.NonPublic)!.Invoke(null, null)).ToList();
        Assert.Equal(29, routes.Count);

        // Failures from all routes are gathered before the single assertion, so one run reports
        // every broken route instead of stopping at the first.
        Assert.Empty(routes.Select(route => Open(route, handOver)).Where(failure => failure != null));
    }

    [Fact]
    public void EveryRouteOfTheOfflineShellOpensWithContent()
    {
        CloseModals();
        var handOver = HandOverFromTheOverview();
        try
        {
            // The offline command swaps in the offline shell; its start tab is then selected so
            // navigation starts from a known tab.
            phone.Host.Run("offline");
            phone.Host.Run("tab Ingen anslutning");
            Assert.IsType<BrasaNix.Navigation.AppShell_offline>(phone.Host.Shell);

            Assert.Empty(OfflineRoutes.Select(route => Open(route, handOver)).Where(failure => failure != null));
        }
        finally
        {
            // Going back online even when an assertion fails matters because the phone host is
            // shared by the "phone" collection and later tests expect the online shell.
            phone.Host.Run("online");
        }
    }

    /// <summary>Opens the route as the app's callers do (they hand the page its item first); null when it shows content without an error.</summary>
    string Open(string route, Action handOver)
    {
        // The closure runs before every route because a page opened earlier may have replaced the
        // ModelLocator values.
        handOver();
        var console = Console.Out;
        var printed = new StringWriter();
        // App output printed during navigation lands in this writer, so errors written to the
        // console count as failures; the original writer is put back in finally.
        Console.SetOut(printed);
        string screen;
        try
        {
            screen = phone.Host.Run($"go {route}");
        }
        finally
        {
            Console.SetOut(console);
        }
        var page = phone.Host.CurrentPage;
        var lines = screen.Split('\n').Select(l => l.Trim()).ToList();
        // Content is the lines after the first "== " header up to the "open: " line, without
        // blanks and the "[Stäng]" button; a screen of header, blank line, "[Stäng]" and "- Item"
        // leaves only "- Item".
        var content = lines.SkipWhile(l => !l.StartsWith("== ")).Skip(1).TakeWhile(l => !l.StartsWith("open: "))
            .Where(l => l.Length > 0 && l != "[Stäng]").ToList();
        // Modals close first, then "back" pops the current tab's stack until only its root page is
        // left.
        CloseModals();
        while (phone.Host.Shell.CurrentItem.CurrentItem.Stack.Count > 1) phone.Host.Run("back");

        // Errors are the captured console text joined with screen lines that start with "[error]"
        // or "[crash]".
        var errors = printed + string.Join("\n", lines.Where(l => l.StartsWith('[') && (l.StartsWith("[error]") || l.StartsWith("[crash]"))));
        if (errors.Contains("[error]") || errors.Contains("[crash]")) return $"{route}: {errors}";
        // Ending on a shell, the overview or the offline start page means the route never left the
        // start, so it counts as not opened.
        if (page == null || page is Shell || page.GetType().Name is "OverviewPage" or "OfflineStartPage") return $"{route}: did not open";
        if (content.Count == 0) return $"{route}: {page.GetType().Name} shows nothing";
        return null;
    }

    /// <summary>
    /// What the app's own callers put in ModelLocator before they navigate: the overview's place, risk and
    /// notice, and the stored facts the lists hand on.
    /// </summary>
    Action HandOverFromTheOverview()
    {
        phone.Host.Run("tab Översikt");
        // The overview model must already hold a place, a risk and at least one notice; First
        // throws when Notices is empty. These are read once and reused by every call of the
        // closure.
        var overview = Assert.IsType<OverviewPageModel>(phone.Host.CurrentPage.BindingContext);
        var place = overview.CurrentPlace;
        var risk = overview.CurrentRisk;
        var notice = overview.Notices.First();
        var db = ViewModelLocator.Resolve<IDatabaseService>();
        return () =>
        {
            ModelLocator.MapForecastLocation = new Location(place.Lat, place.Lng);
            ModelLocator.OverviewForecastPlaceModel = place;
            ModelLocator.OverviewForecastRiskModel = risk;
            ModelLocator.ForecastExplanationPopupPageModel = risk.Forecast;
            ModelLocator.OverviewHourlyForecastPlaceModel = place;
            ModelLocator.FireProhibitionModel = place;
            ModelLocator.NoticeModel = notice;
            // Indexing [0] needs each stored list to be non-empty, which holds only once the app
            // has stored its fetched content.
            var activity = db.GetAll<ActivityExplanationItemModel>()[0];
            // A new Mod model is built from the stored item's title, body and links, the three
            // fields copied here.
            ModelLocator.ActivityExplanationMod = new ActivityExplanationModModel { Title = activity.Title, MainBody = activity.MainBody, LinkList = activity.LinkList };
            var howItsDone = db.GetAll<HowItsDoneModel>()[0];
            ModelLocator.HowItsDoneModModel = new HowItsDoneModModel { Title = howItsDone.Title, MainBody = howItsDone.MainBody, LinkList = howItsDone.LinkList };
            ModelLocator.FAQModel = db.GetAll<FAQModel>()[0];
            ModelLocator.DidYouKnowModel = db.GetAll<DidYouKnowModel>()[0];
            ModelLocator.MovieModel = db.GetAll<MovieModel>()[0];
        };
    }

    void CloseModals()
    {
        // At most five backs are tried, so a modal that does not close cannot keep the loop
        // running.
        for (int i = 0; i < 5 && phone.Host.Window.Page.Navigation.ModalStack.Count > 0; i++)
            phone.Host.Run("back");
    }
}
