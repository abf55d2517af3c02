// Stand-in for the app's web API: risk answers (CurrentRisk, RiskPartOfDayForecast, RiskDailyForecast,
// RiskHourlyForecast, FireProhibition) computed from the county figures of the nearest gazetteer place.
using System.Globalization;
using System.Text.Json.Nodes;

namespace BrasaNix.Api;

public static class Forecasts
{
    const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss";

    public static string Format(DateTime date) => date.ToString(DateFormat, CultureInfo.InvariantCulture);

    /// <summary>The day figures are the afternoon peak; night, morning and evening are lower.</summary>
    static readonly int[] offsetPerQuarterOfDay = { -2, -1, 0, -1 };

    static Figures AtHour(Figures day, int hour)
    {
        var offset = offsetPerQuarterOfDay[hour / 6];
        return day with { Risk = Math.Max(1, day.Risk + offset), Fwi = Math.Max(1, day.Fwi + offset) };
    }

    /// <summary>Forecasts are issued at 05:00 each day.</summary>
    public static DateTime Issued => DateTime.Now.Hour >= 5 ? DateTime.Today.AddHours(5) : DateTime.Today.AddDays(-1).AddHours(5);

    static object Forecast(Figures f, DateTime date, string type, string lang)
    {
        var m = Data.Messages[lang];
        string text(string list, int index) => (string)m[list][Math.Clamp(index, 0, 6)];

        return new
        {
            date = Format(date),
            issuedDate = Format(Issued),
            fwiIndex = f.Fwi,
            fwiMessage = text("fwi", f.Fwi),
            combustibleIndex = f.Combustible,
            combustibleMessage = text("combustible", f.Combustible),
            grassIndex = f.Grass,
            grassMessage = text("grass", f.Grass),
            riskIndex = f.Risk,
            riskMessage = text("risk", f.Risk),
            woodMessage = text("wood", f.Combustible),
            forecastTypeName = type
        };
    }

    static List<Figures> Days(Place place) => Data.Risk[place.County];

    /// <summary>Daily forecasts from today, one per day of the risk file.</summary>
    public static List<object> Daily(Place place, string lang) =>
        Days(place).Select((f, i) => Forecast(f, DateTime.Today.AddDays(i), "Daily", lang)).ToList();

    /// <summary>Six-hour periods from the current one to the end of tomorrow.</summary>
    public static List<object> PartsOfDay(Place place, string lang)
    {
        var days = Days(place);
        var start = DateTime.Today.AddHours(DateTime.Now.Hour / 6 * 6);
        var list = new List<object>();
        for (var p = start; p < DateTime.Today.AddDays(2); p = p.AddHours(6))
        {
            var day = days[(p.Date - DateTime.Today).Days];
            list.Add(new
            {
                periodStartDate = Format(p),
                periodEndDate = Format(p.AddHours(6)),
                forecast = Forecast(AtHour(day, p.Hour), p, "Hourly", lang)
            });
        }
        return list;
    }

    /// <summary>The current period: the first of PartsOfDay.</summary>
    public static object Current(Place place, string lang) => PartsOfDay(place, lang)[0];

    /// <summary>Hour by hour for today (from the current hour) and the next two days, one group a day.</summary>
    public static List<object> Hourly(Place place, string lang)
    {
        var days = Days(place);
        var list = new List<object>();
        for (int i = 0; i < Math.Min(3, days.Count); i++)
        {
            var date = DateTime.Today.AddDays(i);
            var first = i == 0 ? DateTime.Now.Hour : 0;
            list.Add(new
            {
                date = Format(date),
                forecast = Enumerable.Range(first, 24 - first)
                    .Select(h => Forecast(AtHour(days[i], h), date.AddHours(h), "Hourly", lang)).ToList()
            });
        }
        return list;
    }

    public static object FireProhibition(Place place, string lang)
    {
        var ban = Data.FireBans[place.County];
        var texts = Data.Messages[lang]["fireban"][ban.StatusCode.ToString()];
        var county = Data.CountyName(place.County, lang);
        string text(string key) => ((string)texts[key])?.Replace("{county}", county);

        return new
        {
            county = place.County,
            municipality = place.Municipality,
            fireProhibition = new
            {
                status = text("status"),
                statusMessage = text("statusMessage"),
                statusCode = ban.StatusCode,
                description = text("description"),
                authority = ban.Authority,
                url = ban.Url,
                startDate = ban.StartDaysAgo is int ago ? Format(DateTime.Today.AddDays(-ago)) : null,
                revisionDate = Format(DateTime.Today.AddDays(-ban.RevisedDaysAgo).AddHours(9))
            }
        };
    }

    /// <summary>Highest value of a layer over all counties on a day (drives the overlay colour).</summary>
    public static int CountryMax(int day, Func<Figures, int> layer) =>
        Data.Risk.Values.Where(d => day < d.Count).Select(d => layer(d[day])).DefaultIfEmpty(0).Max();
}
