// Stand-in for the app's web API (both of its hosts: the production and the test one) and for the Google
// geocode / place autocomplete / place details calls. Every Constants.API address the app calls keeps its
// path here: only scheme and host change. Answers are computed from the files under data/.
// Run it with `dotnet run --project stubs/Api -- --urls http://127.0.0.1:5080`, or in-process with
// `ApiServer.Start("http://127.0.0.1:5080")`.
using System.Collections.Concurrent;
using System.Globalization;
using System.Security.Cryptography;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace BrasaNix.Api;

public static class ApiServer
{
    /// <summary>Starts the server on the given address and returns once it listens. Quiet logging.</summary>
    public static WebApplication Start(string url)
    {
        var app = Build(new[] { "--urls", url }, quiet: true);
        app.StartAsync().GetAwaiter().GetResult();
        return app;
    }

    public static WebApplication Build(string[] args, bool quiet = false)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        if (quiet)
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o =>
        {
            // Names go out exactly as written below, which are the names the app's models read.
            o.SerializerOptions.PropertyNamingPolicy = null;
            o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        });

        var app = builder.Build();
        MapContent(app);
        MapRisk(app);
        MapAccounts(app);
        MapGoogle(app);
        return app;
    }

    static readonly string[] contentLists = { "FAQ", "FunFacts", "Facts", "ActivityFacts", "Movies", "RiskLevels" };

    static void MapContent(WebApplication app)
    {
        foreach (var name in contentLists)
            app.MapGet($"/v2/{name}/{{lang}}", (string lang) =>
                Data.Content(lang) is { } content ? Results.Json(content[name]) : Results.NotFound());

        app.MapGet("/v2/Notices/{lang}", (string lang) =>
        {
            if (Data.Content(lang) is not { } content)
                return Results.NotFound();
            return Results.Json(content["Notices"].AsArray().Select(n => new
            {
                Title = (string)n["Title"],
                Date = DateTime.Today.AddDays(-(int)n["DaysAgo"]).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                Image = (string)n["Image"],
                MainBody = (string)n["MainBody"]
            }));
        });

        // Holiday notices, each dated at its next coming day (this year's, or next year's once passed).
        IResult localNotices(string lang)
        {
            if (Data.Content(lang) is not { } content)
                return Results.NotFound();
            return Results.Json(content["LocalNotices"].AsArray().Select(n =>
            {
                var date = new DateTime(DateTime.Today.Year, (int)n["Month"], (int)n["Day"], (int)n["Hour"], 0, 0);
                if (date < DateTime.Now)
                    date = date.AddYears(1);
                return new { Title = (string)n["Title"], MainBody = (string)n["MainBody"], Date = date };
            }).OrderBy(n => n.Date));
        }
        app.MapGet("/v2/LocalNotices/{lang}", localNotices);
        app.MapGet("/v2/LocalNotices", () => localNotices("sv"));

        app.MapGet("/v2/RiskOverviewMaps", (HttpRequest request) =>
            Results.Json(Overlay.Maps($"{request.Scheme}://{request.Host}")));
        app.MapGet("/v2/RiskOverviewMaps/images/{layer}/{file}", (string layer, string file) =>
            file.EndsWith(".png") && Overlay.Image(layer, file[..^4]) is { } png
                ? Results.File(png, "image/png")
                : Results.NotFound());
    }

    /// <summary>
    /// lang/lat/lng addresses. A point outside Sweden gets 404 with no body: the app's fetch then gives
    /// null (or an empty list), which it shows as "outside Sweden" / no data.
    /// </summary>
    static void MapRisk(WebApplication app)
    {
        void map(string name, Func<Place, string, object> answer) =>
            app.MapGet($"/v2/{name}/{{lang}}/{{lat}}/{{lng}}", (string lang, string lat, string lng) =>
            {
                if (!Data.TryNumber(lat, out var la) || !Data.TryNumber(lng, out var lo))
                    return Results.BadRequest();
                if ((lang != "sv" && lang != "en") || !Data.InSweden(la, lo))
                    return Results.NotFound();
                return Results.Json(answer(Data.Nearest(la, lo), lang));
            });

        map("CurrentRisk", Forecasts.Current);
        map("RiskPartOfDayForecast", Forecasts.PartsOfDay);
        map("RiskDailyForecast", Forecasts.Daily);
        map("RiskHourlyForecast", Forecasts.Hourly);
        map("FireProhibition", Forecasts.FireProhibition);
    }

    static readonly ConcurrentDictionary<string, DateTime> tokens = new();
    static readonly ConcurrentDictionary<string, JsonNode> registrations = new();

    /// <summary>Sign-in (users in data/users.tsv) and push registrations, which need its token.</summary>
    static void MapAccounts(WebApplication app)
    {
        app.MapPost("/v2/Authenticate", (JsonObject login) =>
        {
            string field(string name) => (string)login?.FirstOrDefault(p => p.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value;
            if (!Data.Users.Contains((field("Username"), field("Password"))))
                return Results.Unauthorized();

            var token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32));
            tokens[token] = DateTime.Now.AddHours(12);
            return Results.Json(new { Token = token });
        });

        app.MapPost("/v2/Push", (HttpRequest request, JsonObject registration) =>
        {
            var auth = request.Headers.Authorization.ToString();
            var token = auth.StartsWith("Bearer ") ? auth["Bearer ".Length..] : null;
            if (token == null || !tokens.TryGetValue(token, out var expires) || expires < DateTime.Now)
                return Results.Unauthorized();
            if (registration == null)
                return Results.BadRequest();

            string field(string name) => registration.FirstOrDefault(p => p.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value?.ToString();
            var key = field("DeviceId") ?? field("PushToken");
            if (string.IsNullOrEmpty(key))
                return Results.BadRequest();

            registrations[key] = registration;
            Console.WriteLine($"[push registration] {registration.ToJsonString()}");
            return Results.Json(registration);
        });

        app.MapGet("/v2/Push", () => Results.Json(registrations.Values));
    }

    static void MapGoogle(WebApplication app)
    {
        app.MapGet("/maps/api/geocode/json", (string latlng, string language) =>
            Results.Json(Google.Geocode(latlng, language)));
        app.MapGet("/maps/api/place/autocomplete/json", (string input, string language) =>
            Results.Json(Google.Autocomplete(input, language)));
        app.MapGet("/maps/api/place/details/json", (string place_id, string placeid, string language) =>
            Results.Json(Google.Details(place_id ?? placeid, language)));
    }
}
