/*
 * Checks the overview tab and its forecast pages against what the stub API answers for a Stockholm
 * position, along with direct checks of the helpers that give risk texts, colours and date
 * strings. OverviewSteps.ShowDevicePosition brings the tab back to the device position. Screens
 * are read as trimmed lines after their "== " header through Steps.Lines and compared with values
 * fetched through OverviewSteps.Api. Tests that navigate away return with Steps.Home in finally,
 * since the collection shares one app. Culture tests swap CurrentUICulture and restore it.
 * OverviewStartTests start their own process, with environment settings and an empty data folder.
 */
using System.Globalization;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Views;
using Microsoft.Maui.Controls;
using Newtonsoft.Json.Linq;
using Phone;

namespace BrasaNix.Tests;

/// <summary>Steps and reads shared by the overview, forecast, fire-ban and facts tests.</summary>
static class OverviewSteps
{
    /// <summary>
    /// Latitude/longitude in the path form the API addresses take after the language segment. The
    /// overview tests expect the device position to resolve to this place.
    /// </summary>
    public const string Stockholm = "59.3293/18.0686";

    static readonly HttpClient http = new();

    /// <summary>What stubs/Api answers at one of the app's API addresses (already pointed at it).</summary>
    public static JToken Api(string url) => JToken.Parse(http.GetStringAsync(url).GetAwaiter().GetResult());

    /// <summary>The Overview tab at its root page, showing the device position (no chosen place).</summary>
    public static string ShowDevicePosition(PhoneHost host)
    {
        // Home first closes modal and pushed pages, and the assert confirms the root overview page
        // is showing.
        Steps.Home(host, Constants.Routes.OverviewTab);
        Assert.IsType<OverviewPage>(host.CurrentPage);
        // Clearing the chosen place makes the overview fall back to the device position.
        ModelLocator.SelectedPlaceModel = null;
        // Switching to the facts tab and back returns the screen as it shows on coming back with
        // no chosen place.
        host.Run("tab " + Constants.Routes.FactsTab);
        return host.Run("tab " + Constants.Routes.OverviewTab);
    }
}

[Collection("phone")]
public class OverviewTests(PhoneFixture phone)
{
    /// <summary>
    /// Formats a period as its start and end hours, for example a period from 06:00 to 12:00 gives
    /// "kl. 06-12", matching the card's Swedish format.
    /// </summary>
    static string Hours(JToken period) =>
        $"kl. {(DateTime)period["periodStartDate"]:HH}-{(DateTime)period["periodEndDate"]:HH}";

    [Fact]
    public void OverviewShowsRiskPeriodsFireBanAndNoticesOfThePosition()
    {
        var screen = OverviewSteps.ShowDevicePosition(phone.Host);
        var lines = Steps.Lines(screen, "== ");

        var current = OverviewSteps.Api(Constants.API.CurrentRisk + "sv/" + OverviewSteps.Stockholm);
        // Take(5) matches the page, which shows at most five parts of the day.
        var periods = OverviewSteps.Api(Constants.API.PeriodForecast + "sv/" + OverviewSteps.Stockholm).Take(5).ToList();
        var ban = OverviewSteps.Api(Constants.API.FireProhibitionBaseUri + "sv/" + OverviewSteps.Stockholm)["fireProhibition"];
        var notices = OverviewSteps.Api(Constants.API.Notices + "sv/");

        Assert.Contains("Stockholm, Stockholm", lines);
        Assert.Contains("Stockholms län", lines);

        // The risk card: number, period, level text and the forest text up to its first full stop.
        var risk = (int)current["forecast"]["riskIndex"];
        // The card's lines are joined with newlines and searched as one block, so the number, the
        // today label with its comma, the hours and the level text must appear consecutively and
        // in this order.
        var card = string.Join("\n", risk, AppResources.overview_today + ",", Hours(current), RiskLevelTextHelper.GetRiskText(risk));
        Assert.Contains(card, string.Join("\n", lines));
        // Split('.')[0] keeps the text up to its first full stop, so "A. B." becomes "A.".
        Assert.Contains(((string)current["forecast"]["woodMessage"]).Split('.')[0] + ".", lines);

        // The bottom of the page's background takes the colour of the risk level.
        var page = (OverviewPage)phone.Host.CurrentPage;
        // Assert.IsType also returns the background cast to a gradient, so its stops can be read.
        var brush = Assert.IsType<LinearGradientBrush>(page.FindByName<VisualElement>("OverviewBackground").Background);
        // Only the last gradient stop, at the bottom of the page, must take the colour for the
        // risk level.
        Assert.Equal(Color.FromArgb(ColorHelper.GetColorForRiskIndexOverview(risk)), brush.GradientStops.Last().Color);

        // The parts of the day: at most five, each with its hours, level text and number.
        var table = string.Join("\n", periods.SelectMany(p => new[]
            { Hours(p), RiskLevelTextHelper.GetRiskText((int)p["forecast"]["riskIndex"]), ((int)p["forecast"]["riskIndex"]).ToString() }));
        Assert.Contains(table, string.Join("\n", lines));
        // The table control holds the list its page binds to it.
        var tableView = page.GetVisualTreeDescendants().OfType<Controls.PeriodForecastTableView>().Single();
        // Assert.Same proves the control holds the very list object of the page model, not a copy.
        Assert.Same(((ViewModels.OverviewPageModel)page.BindingContext).RiskForecasts, tableView.RiskForecasts);

        Assert.Contains((string)ban["status"], lines);
        Assert.Contains((string)ban["statusMessage"], lines);
        Assert.Contains("Kommun: Stockholm", lines);

        Assert.NotEmpty(notices);
        // Every notice title from the API must appear among the screen lines.
        Assert.All(notices, n => Assert.Contains((string)n["Title"], lines));
    }

    [Fact]
    public void ANoticeOpensWithItsDateTitleAndText()
    {
        OverviewSteps.ShowDevicePosition(phone.Host);
        // The last notice is opened by tapping its title on the overview.
        var notice = OverviewSteps.Api(Constants.API.Notices + "sv/").Last();
        try
        {
            var lines = Steps.Lines(phone.Host.Run("tap " + (string)notice["Title"]), "== ");

            Assert.IsType<NoticePage>(phone.Host.CurrentPage);
            // The page must show exactly three lines after its header: date, title and body.
            Assert.Equal([(string)notice["Date"], (string)notice["Title"], (string)notice["MainBody"]], lines);
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        }
    }

    [Fact]
    public void RefreshFetchesTheRiskOfTheShownPlaceAgain()
    {
        OverviewSteps.ShowDevicePosition(phone.Host);
        var model = (ViewModels.OverviewPageModel)phone.Host.CurrentPage.BindingContext;
        var before = model.CurrentRisk;

        phone.Host.Run("refresh");
        // Waits up to two seconds, in 100 ms steps, until loading has finished and CurrentRisk is
        // a different object.
        for (int i = 0; i < 20 && (model.IsLoading || ReferenceEquals(model.CurrentRisk, before)); i++) Thread.Sleep(100);

        Assert.False(model.IsLoading);
        // NotSame proves a new fetch replaced the model, while the equal index shows the stub
        // answered the same risk again.
        Assert.NotSame(before, model.CurrentRisk);
        Assert.Equal(before.Forecast.RiskIndex, model.CurrentRisk.Forecast.RiskIndex);
        Assert.Equal("Stockholm", model.CurrentPlace.Title);
    }

    [Fact]
    public void DailyAndHourlyForecastPagesListEachDayAndHourAndOpenTheirExplanation()
    {
        OverviewSteps.ShowDevicePosition(phone.Host);
        var daily = OverviewSteps.Api(Constants.API.DailyForecast + "sv/" + OverviewSteps.Stockholm).ToList();
        var hourly = OverviewSteps.Api(Constants.API.HourlyForecast + "sv/" + OverviewSteps.Stockholm).ToList();

        try
        {
            var screen = phone.Host.Run("tap " + AppResources.overview_six_days_forecast);
            Assert.IsType<OverviewForecastPage>(phone.Host.CurrentPage);
            // Day rows have the form "- label | number | text". Comparing from the first '|'
            // checks the number and text of each day in the API's order.
            var rows = Steps.Lines(screen, "== ").Where(l => l.StartsWith("- ") && l.Contains(" | ")).ToList();
            Assert.Equal(daily.Select(d => $"| {(int)d["riskIndex"]} | {RiskLevelTextHelper.GetRiskText((int)d["riskIndex"])}"),
                rows.Select(r => r[r.IndexOf('|')..]));

            // A day's row opens the forecast explanation of that day.
            var day = daily[2];
            // Cuts the row between "- " and " |" to get the day's label, for example "- X | 3 |
            // text" gives "X", and taps it.
            screen = phone.Host.Run("tap " + rows[2][2..rows[2].IndexOf(" |")]);
            Assert.IsType<ForecastExplanationPopupPage>(phone.Host.CurrentPage);
            var lines = Steps.Lines(screen, "== ");
            Assert.Contains(AppResources.risk_daily_group_header_right_title, lines);
            Assert.Contains(RiskLevelTextHelper.GetRiskText((int)day["riskIndex"]), lines);
            Assert.Contains((string)day["woodMessage"], lines);
            phone.Host.Run("tap " + AppResources.close);
            Assert.IsType<OverviewForecastPage>(phone.Host.CurrentPage);

            // Share takes a screenshot and hands it to the share sheet.
            var said = Steps.Printed(phone.Host, "tap share");
            Assert.Contains("[screenshot]", said);
            Assert.Contains("[share] ", said);

            screen = phone.Host.Run("tap " + AppResources.hourly_forecast_button_title);
            Assert.IsType<OverviewHourlyForecastPage>(phone.Host.CurrentPage);
            lines = Steps.Lines(screen, "== ");
            // Each hourly group has one header line ending in the hourly group title, so their
            // count must match the number of groups from the API.
            Assert.Equal(hourly.Count, lines.Count(l => l.StartsWith("- ") && l.EndsWith(" | " + AppResources.risk_hourly_group_header_title)));
            var hours = hourly.SelectMany(g => g["forecast"]).ToList();
            // The API's groups are flattened in order, and every "Kl." row must match one hour, in
            // that same order.
            Assert.Equal(hours.Select(h => $"- Kl. {(DateTime)h["date"]:HH} | {RiskLevelTextHelper.GetRiskText((int)h["riskIndex"])} | {(int)h["riskIndex"]}"),
                lines.Where(l => l.StartsWith("- Kl. ")));

            // Takes the first hour at 12, which is the one the tap on "Kl. 12" is expected to
            // open.
            var hour = hours.First(h => ((DateTime)h["date"]).Hour == 12);
            lines = Steps.Lines(phone.Host.Run("tap Kl. 12"), "== ");
            Assert.IsType<ForecastExplanationPopupPage>(phone.Host.CurrentPage);
            Assert.Contains("Kl. 12", lines);
            Assert.Contains(RiskLevelTextHelper.GetRiskText((int)hour["riskIndex"]), lines);
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        }
    }

    [Fact]
    public void RiskLevelExplanationListsTheStoredLevelsFromHighestToLowest()
    {
        OverviewSteps.ShowDevicePosition(phone.Host);
        try
        {
            phone.Host.Run("tap " + AppResources.overview_six_days_forecast);
            var lines = Steps.Lines(phone.Host.Run("tap " + AppResources.risklevel_button_type_name), "== ");
            Assert.IsType<RiskLevelExplanationPopupPage>(phone.Host.CurrentPage);

            // The levels stored in the database, without the Error level and ordered from highest
            // to lowest, must match the popup's rows exactly.
            var stored = ViewModelLocator.Resolve<Services.IDatabaseService>().GetAll<RiskLevelExplanationModel>()
                .Where(l => l.RiskLevel != Constants.RiskLevel.Error).OrderByDescending(l => l.RiskLevel).ToList();
            Assert.NotEmpty(stored);
            Assert.Equal(stored.Select(l => $"- {l.RiskLevel} | {RiskLevelTextHelper.GetRiskText(l.RiskLevel)} | {l.Message}"),
                lines.Where(l => l.StartsWith("- ")));
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        }
    }

    /// <summary>
    /// Level 7 has no text key, so it expects the text "Error" and the colour "#fff". Both colour
    /// helpers must give the same colour for every level.
    /// </summary>
    public static TheoryData<int, string, string> Levels => new()
    {
        { 0, "no_risk", "#cacac5" },
        { 1, "very_small_risk", "#29abe2" },
        { 2, "small_risk", "#41b496" },
        { 3, "normal_risk", "#ffcd46" },
        { 4, "big_risk", "#eb6928" },
        { 5, "very_big_risk", "#cc0000" },
        { 6, "extremely_big_risk", "#8b272d" },
        { 7, null, "#fff" },
    };

    [Theory]
    [MemberData(nameof(Levels))]
    public void EachRiskLevelHasItsTextAndColour(int level, string textKey, string colour)
    {
        // Each text is looked up under the culture the resources currently use, so the expectation
        // follows the app's language.
        var text = textKey == null ? "Error" : AppResources.ResourceManager.GetString(textKey, AppResources.Culture);
        Assert.Equal(text, RiskLevelTextHelper.GetRiskText(level));
        Assert.Equal(colour, ColorHelper.GetColorForRiskIndex(level));
        Assert.Equal(colour, ColorHelper.GetColorForRiskIndexOverview(level));
    }

    [Theory]
    [InlineData("2026-06-01T06:00:00", "2026-06-01T12:00:00", "sv-SE", "kl. 06-12")]
    [InlineData("2026-06-01T18:30:00", "2026-06-02T00:00:00", "sv-SE", "kl. 18-00")]
    [InlineData("2026-06-01T06:00:00", "2026-06-01T12:00:00", "en-GB", "06-12")]
    public void PeriodHoursAreShownAsAnHourRange(string start, string end, string culture, string expected)
    {
        // Every culture change is undone in finally, since CurrentUICulture would otherwise leak
        // into later tests.
        var before = CultureInfo.CurrentUICulture;
        try
        {
            // The third row shows that outside sv-SE the "kl." prefix is dropped. The second row
            // shows that minutes are dropped and that an end at midnight reads "00".
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            var period = new PeriodForecastModel { StartDate = start, EndDate = end };
            Assert.Equal(expected, DateHelper.GetStringForDatePeriod(period));
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
        }
    }

    /// <summary>
    /// The third row's addOneDay moves the date to the next day. The fourth row's addOneDay rolls
    /// the last day of the year over to January.
    /// </summary>
    [Theory]
    [InlineData("today", false, false, "today")]
    [InlineData("2025-12-15T00:00:00", false, false, "Mån 15 dec")]
    [InlineData("2025-12-15T18:00:00", true, true, "Tis 16 dec")]
    [InlineData("2025-12-31T00:00:00", false, true, "Tors 01 jan")]
    public void PeriodDateIsTodayOrTheShortDate(string date, bool ignoreToday, bool addOneDay, string expected)
    {
        var before = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("sv-SE");
            // "today" becomes today's midnight in the invariant format, and the helper must then
            // answer with AppResources.today.
            if (date == "today") date = DateTime.Now.Date.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.Equal(expected == "today" ? AppResources.today : expected, DateHelper.GetShortDateString(date, ignoreToday, addOneDay));
        }
        finally
        {
            CultureInfo.CurrentUICulture = before;
        }
    }
}

/// <summary>Starts that need their own phone: no location permission, a position outside Sweden.</summary>
public class OverviewStartTests
{
    /// <summary>
    /// Each test gets its own temporary folder, so its process starts with no stored data.
    /// </summary>
    static string NewDataDir() => Path.Combine(Path.GetTempPath(), "brasanix-overview-" + Guid.NewGuid().ToString("N"));

    [Fact]
    public void WithoutPermissionTheRequestViewAsksAndARefusalOffersTheSettings()
    {
        var data = NewDataDir();
        try
        {
            // The process starts with location permission denied and runs the commands in order:
            // back, the request, the acknowledgement of the explanation, then the answer to the
            // settings alert.
            var output = PhoneProcess.Run(data, new Dictionary<string, string> { ["PHONE_PERMISSION"] = "denied" },
                "back", "tap Tillåt position", "tap " + AppResources.location_permission_explanation_popup_acknowledge, "answer Öppna inställningar");

            // Keeps the output printed before the request tap. Its last overview screen is the one
            // shown after "back".
            var start = output[..output.IndexOf("> tap Tillåt position", StringComparison.Ordinal)];
            var afterBack = start[start.LastIndexOf("== OverviewPage ==", StringComparison.Ordinal)..];
            Assert.Contains("Din position är avstängd", afterBack);
            Assert.Contains("[Tillåt position]", afterBack);
            Assert.DoesNotContain("[Lägg till favorit]", afterBack);

            // The first request explains why (once), asks once that is read, and on a refusal offers the phone's settings.
            var explained = output[output.IndexOf("> tap Tillåt position", StringComparison.Ordinal)..output.IndexOf("> tap " + AppResources.location_permission_explanation_popup_acknowledge, StringComparison.Ordinal)];
            // Between the request and the acknowledgement only the explanation popup shows. An
            // alert appearing there would mean the system was asked before the explanation was
            // read.
            Assert.Contains("== popup PopupPage ==", explained);
            Assert.DoesNotContain("[alert]", explained);
            // The refusal alert and the intent to the app's details settings appear only later in
            // the output, after the answer.
            Assert.Contains("[alert] Position saknas:", output);
            Assert.Contains("[intent] android.settings.APPLICATION_DETAILS_SETTINGS package:", output);
        }
        finally
        {
            // DirectoryNotFoundException derives from IOException, so a missing folder and a
            // folder still in use are both ignored.
            try { Directory.Delete(data, true); } catch (IOException) { }
        }
    }

    [Fact]
    public void APositionOutsideSwedenShowsNoPlaceAndNoRisk()
    {
        var data = NewDataDir();
        try
        {
            // The process starts with a position outside Sweden.
            var output = PhoneProcess.Run(data, new Dictionary<string, string> { ["PHONE_POSITION"] = "59.9139,10.7522" }, "back");

            // Only the last overview screen counts, which is the one shown once the position has
            // been resolved.
            var screen = output[output.LastIndexOf("== OverviewPage ==", StringComparison.Ordinal)..];
            Assert.Contains("Inga uppgifter", screen);
            Assert.DoesNotContain("[Lägg till favorit]", screen);
            Assert.DoesNotContain("Tillåt position", screen);
            // The missing "Idag," label shows no risk card was drawn.
            Assert.DoesNotContain("Idag,", screen);
        }
        finally
        {
            try { Directory.Delete(data, true); } catch (IOException) { }
        }
    }
}
