/*
 * Exercises WebService directly against the test API: reading objects and lists, what failed reads
 * give back, and signing in, then posting with a bearer token. Expected values come from
 * OverviewSteps.Api reading the same endpoints, so parsed models are compared with the raw JSON.
 */
using System.Net;
using BrasaNix.Models;
using BrasaNix.Services;

namespace BrasaNix.Tests;

/// <summary>WebService against stubs/Api in this process (the phone fixture has pointed the app's addresses at it).</summary>
[Collection("phone")]
public class WebServiceTests(PhoneFixture phone)
{
    readonly WebService web = new();

    // The stand-in account of stubs/Api/data/users.tsv.
    static LoginRequest Account => new() { Username = "brasanix-app", Password = "eld-och-lagor-2024" };

    [Fact]
    public async Task ReadsRiskNoticesAndFireBanOfAPlace()
    {
        // Touching phone.Host makes sure the fixture's setup has run before the Constants.API
        // addresses are used.
        Assert.NotNull(phone.Host);
        var risk = await web.FetchObject<PeriodForecastModel>(Constants.API.CurrentRisk + "sv/" + OverviewSteps.Stockholm);
        var expected = OverviewSteps.Api(Constants.API.CurrentRisk + "sv/" + OverviewSteps.Stockholm);
        Assert.Equal((int)expected["forecast"]["riskIndex"], risk.Forecast.RiskIndex);
        // The period start is compared as a formatted string with no time zone part.
        Assert.Equal(((DateTime)expected["periodStartDate"]).ToString("yyyy-MM-dd'T'HH:mm:ss"), risk.StartDate);

        var notices = await web.FetchList<NoticeModel>(Constants.API.Notices + "en/");
        Assert.Equal(OverviewSteps.Api(Constants.API.Notices + "en/").Select(n => (string)n["Title"]), notices.Select(n => n.Title));

        var ban = await web.FetchObject<FireProhibition>(Constants.API.FireProhibitionBaseUri + "sv/63.8258/20.2630");
        Assert.Equal("Västerbottens län", ban.County);
    }

    [Theory]
    // Not found: a point outside Sweden.
    [InlineData("/v2/CurrentRisk/sv/59.9139/10.7522")]
    // A success whose body is not JSON (a map image).
    [InlineData("/v2/RiskOverviewMaps/images/fwi/2026-06-01.png")]
    // Nothing listens there.
    [InlineData("http://127.0.0.1:9/v2/CurrentRisk/sv/59.3293/18.0686")]
    public async Task AFailedReadGivesNullOrAnEmptyList(string address)
    {
        // Relative paths get the test API's base address; the absolute one targets port 9.
        var url = address.StartsWith("http") ? address : TestApi.Url + address;
        // Not found, a non-JSON body and a refused connection must all give null from FetchObject
        // and a non-null empty list from FetchList.
        Assert.Null(await web.FetchObject<PeriodForecastModel>(url));
        var list = await web.FetchList<PeriodForecastModel>(url);
        Assert.NotNull(list);
        Assert.Empty(list);
    }

    [Fact]
    public async Task SignsInAndPostsARegistrationWithTheBearerToken()
    {
        var login = await web.PostObject<LoginResponse>(Constants.API.Authenticate, Account);
        Assert.False(string.IsNullOrEmpty(login?.Token));
        // Sign-in to an address where nothing listens gives null rather than an exception.
        Assert.Null(await web.PostObject<LoginResponse>("http://127.0.0.1:9/v2/Authenticate", Account));

        // A unique DeviceId lets the check below find this registration among those kept from
        // earlier runs.
        var registration = new { DeviceId = "web-service-test-" + Guid.NewGuid().ToString("N"), PushToken = "token-1" };
        using (var accepted = await web.PostObjectWithAuth(Constants.API.Push, registration, login.Token))
            Assert.Equal(HttpStatusCode.OK, accepted.StatusCode);
        var kept = OverviewSteps.Api(Constants.API.Push);
        Assert.Contains(kept, r => (string)r["DeviceId"] == registration.DeviceId);

        // An unreachable post returns a response with status 503 rather than throwing, so the
        // caller can read the status.
        using (var unreachable = await web.PostObjectWithAuth("http://127.0.0.1:9/v2/Push/", registration, login.Token))
            Assert.Equal(HttpStatusCode.ServiceUnavailable, unreachable.StatusCode);
    }
}
