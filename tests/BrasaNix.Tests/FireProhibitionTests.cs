/*
 * Tests the fire-ban page. The first test opens it from the overview's ban card and checks its
 * text against the ban service's own answer for Stockholm. Another checks the page shown when the
 * service gives no answer, and the last checks how FireProhibition turns ban JSON into the dates,
 * county and municipality text it displays. The first two drive the shared phone host and return
 * to the overview tab in finally, so later tests in the "phone" collection start there. The third
 * works on the model alone and switches the thread's cultures to Swedish, putting the previous
 * ones back afterwards.
 */
using System.Globalization;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Views;
using Newtonsoft.Json;

namespace BrasaNix.Tests;

[Collection("phone")]
public class FireProhibitionTests(PhoneFixture phone)
{
    [Fact]
    public void TheBanCardOpensTheCountysStatusItsLinksAndTheStatusExplanations()
    {
        OverviewSteps.ShowDevicePosition(phone.Host);
        // The service is queried directly for the device's municipality, so the expectations
        // follow whatever it says now rather than fixed text.
        var ban = OverviewSteps.Api(Constants.API.FireProhibitionBaseUri + "sv/" + OverviewSteps.Stockholm);
        var status = ban["fireProhibition"];

        try
        {
            // The card is found by the status message the service returned.
            var lines = Steps.Lines(phone.Host.Run("tap " + (string)status["statusMessage"]), "== ");
            Assert.IsType<FireProhibitionPage>(phone.Host.CurrentPage);

            // lines[1..5] is the four lines after the first: county, municipality with its
            // "Kommun: " prefix, the status heading and the status name.
            Assert.Equal(["Stockholms län", "Kommun: Stockholm", AppResources.fire_prohibition_status_title, (string)status["status"]], lines[1..5]);
            Assert.Contains((string)status["description"], lines);
            // The revision date is shown in Swedish long form, for example "9 maj 2026".
            Assert.Contains(((DateTime)status["revisionDate"]).ToString("d MMMM yyyy", new CultureInfo("sv-SE")), lines);

            // The five statuses explained, each with its title and text, in the order of the status codes.
            var explained = new[]
            {
                (AppResources.no_fire_prohibition_status_title, AppResources.no_fire_prohibition_status_body),
                (AppResources.fire_prohibition_status_title_2, AppResources.fire_prohibition_status_body),
                (AppResources.strict_fire_prohibition_status_title, AppResources.strict_fire_prohibition_status_body),
                (AppResources.other_fire_prohibition_status_title, AppResources.other_fire_prohibition_status_body),
                (AppResources.fire_prohibition_not_specified_status_title, AppResources.fire_prohibition_not_specified_status_body),
            };
            // lines[^10..] is the last ten lines, five statuses times title and body, so the
            // explanations must close the page.
            var tail = lines[^10..];
            Assert.Equal(explained.SelectMany(e => new[] { e.Item1, e.Item2 }), tail);

            // Each link tap is checked by the "[open]" line the host prints for the address it
            // would open.
            Assert.Contains("[open] " + Constants.API.CountyAdmin, Steps.Printed(phone.Host, "tap " + AppResources.fire_prohibition_map_service));
            Assert.Contains("[open] " + (string)status["url"], Steps.Printed(phone.Host, "tap " + AppResources.fire_progibition_municipality_webpage_label));

            phone.Host.Run("tap " + AppResources.close);
            Assert.IsType<OverviewPage>(phone.Host.CurrentPage);
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        }
    }

    [Fact]
    public void WhenTheStatusCannotBeFetchedThePageSaysSo()
    {
        OverviewSteps.ShowDevicePosition(phone.Host);
        try
        {
            // A place the ban service has no answer for (outside Sweden).
            ModelLocator.FireProhibitionModel = new CustomPlace { Title = "Oslo", Lat = 59.9139, Lng = 10.7522 };
            var lines = Steps.Lines(phone.Host.Run("go " + Constants.Routes.FireProhibition), "== ");

            Assert.IsType<FireProhibitionPage>(phone.Host.CurrentPage);
            Assert.Contains(AppResources.could_not_fetch_risk, lines);
            // Without a status, the explanations header is left out as well.
            Assert.DoesNotContain(AppResources.fire_prohibition_status_explanations_header, lines);
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        }
    }

    [Theory]
    // Both dates known: both shown as day, month name and year.
    [InlineData("2026-05-02T00:00:00", "2026-05-09T13:00:00", "2 maj 2026", "9 maj 2026")]
    // A start that is not known keeps its "not specified" text; the revision date is still shown.
    [InlineData(null, "2026-05-09T13:00:00", "time_not_specified", "9 maj 2026")]
    // A revision date that does not parse keeps its "not known" text.
    [InlineData("2026-05-02T00:00:00", "soon", "2 maj 2026", "fire_prohibition_no_revision_date")]
    public void EachStatusDateIsShownWhenItIsKnown(string start, string revision, string shownStart, string shownRevision)
    {
        // Saving both cultures as one tuple lets finally restore them in a single assignment, even
        // when an assertion fails.
        var before = (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
        try
        {
            // Swedish culture makes the month names and the resource strings Swedish, so "2 maj
            // 2026" can match.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo("sv-SE");
            // Newtonsoft serialises the anonymous object with these lower-case property names, and
            // a null start becomes a JSON null.
            var json = JsonConvert.SerializeObject(new
            {
                county = "Skåne län",
                municipality = "Lund",
                fireProhibition = new { status = "Annat förbud", statusMessage = "", statusCode = 4, description = "", authority = "Länsstyrelsen Skåne", url = "", startDate = start, revisionDate = revision }
            });

            var ban = JsonConvert.DeserializeObject<FireProhibition>(json);

            // Text maps a resource key to its localised string and returns any other text
            // unchanged, so the test data can mix keys such as time_not_specified with literal
            // dates.
            string Text(string keyOrText) => AppResources.ResourceManager.GetString(keyOrText, AppResources.Culture) ?? keyOrText;
            Assert.Equal(Text(shownStart), ban.StartDate);
            Assert.Equal(Text(shownRevision), ban.RevisionDate);
            Assert.Equal("Skåne län", ban.County);
            // The municipality gains its "Kommun: " prefix during deserialisation.
            Assert.Equal("Kommun: Lund", ban.Municipality);
            // Status code 4 is expected to read as OtherFireProhibition.
            Assert.Equal(Models.Enums.FireProhibitionStatus.OtherFireProhibition, ban.StatusCode);
        }
        finally
        {
            (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = before;
        }
    }
}
