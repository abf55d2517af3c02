// Stand-in for the app's web API: the data it answers from, read once from the files under data/
// (copied next to the assembly, so the server also works when started in-process by another program).
using System.Globalization;
using System.Text.Json.Nodes;

namespace BrasaNix.Api;

public record Place(string Id, string Name, string Municipality, string County, double Lat, double Lng);

/// <summary>One day's figures for an area: weighed-together risk, FWI, fuel dryness, grass.</summary>
public record Figures(int Risk, int Fwi, int Combustible, int Grass);

public record FireBan(string County, int StatusCode, int? StartDaysAgo, int RevisedDaysAgo, string Authority, string Url);

public static class Data
{
    public static readonly string Folder = Path.Combine(AppContext.BaseDirectory, "data");

    public static readonly List<Place> Places = Rows("places.tsv")
        .Select(r => new Place(r[0], r[1], r[2], r[3], Number(r[4]), Number(r[5]))).ToList();

    /// <summary>County -> figures for today, tomorrow, ...</summary>
    public static readonly Dictionary<string, List<Figures>> Risk = Rows("risk.tsv").ToDictionary(
        r => r[0],
        r => r.Skip(1).Select(day => day.Split(',').Select(int.Parse).ToArray())
              .Select(n => new Figures(n[0], n[1], n[2], n[3])).ToList());

    public static readonly Dictionary<string, FireBan> FireBans = Rows("fireban.tsv").ToDictionary(
        r => r[0],
        r => new FireBan(r[0], int.Parse(r[1]), r[2] == "" ? null : int.Parse(r[2]), int.Parse(r[3]), r[4], r[5]));

    public static readonly List<(string User, string Password)> Users = Rows("users.tsv").Select(r => (r[0], r[1])).ToList();

    static readonly List<(double Lat, double Lng)> Outline = Rows("sweden-outline.tsv").Select(r => (Number(r[0]), Number(r[1]))).ToList();

    public static readonly JsonObject Messages = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(Folder, "messages.json")));

    static readonly Dictionary<string, JsonObject> content = new();

    /// <summary>The content file of a language ("sv" or "en"); null for any other.</summary>
    public static JsonObject Content(string lang)
    {
        if (lang != "sv" && lang != "en")
            return null;
        lock (content)
        {
            if (!content.TryGetValue(lang, out var json))
                content[lang] = json = (JsonObject)JsonNode.Parse(File.ReadAllText(Path.Combine(Folder, "content", lang + ".json")));
            return json;
        }
    }

    /// <summary>Number of forecast days the risk file holds (today included).</summary>
    public static int Days => Risk.Values.Min(d => d.Count);

    public static Place Nearest(double lat, double lng) => Places.MinBy(p => DistanceKm(lat, lng, p.Lat, p.Lng));

    /// <summary>Inside the coarse outline of Sweden (even-odd ray test).</summary>
    public static bool InSweden(double lat, double lng)
    {
        var inside = false;
        for (int i = 0, j = Outline.Count - 1; i < Outline.Count; j = i++)
        {
            var (aLat, aLng) = Outline[i];
            var (bLat, bLng) = Outline[j];
            if ((aLat > lat) != (bLat > lat) && lng < (bLng - aLng) * (lat - aLat) / (bLat - aLat) + aLng)
                inside = !inside;
        }
        return inside;
    }

    public static double DistanceKm(double lat1, double lng1, double lat2, double lng2)
    {
        double rad(double d) => d * Math.PI / 180;
        var h = Math.Pow(Math.Sin(rad(lat2 - lat1) / 2), 2) +
                Math.Cos(rad(lat1)) * Math.Cos(rad(lat2)) * Math.Pow(Math.Sin(rad(lng2 - lng1) / 2), 2);
        return 2 * 6371 * Math.Asin(Math.Sqrt(h));
    }

    /// <summary>"Stockholms län" -> "Stockholm County", "Skåne län" -> "Skåne County".</summary>
    public static string CountyName(string county, string lang) =>
        lang == "sv" ? county
        : (county.EndsWith("s län") ? county[..^5] : county[..^4]) + " County";

    /// <summary>Parses a coordinate as the app writes it: invariant, or with a Unicode minus sign.</summary>
    public static bool TryNumber(string text, out double value) =>
        double.TryParse(text?.Replace('\u2212', '-'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

    static IEnumerable<string[]> Rows(string file) =>
        File.ReadAllLines(Path.Combine(Folder, file))
            .Where(l => l.Trim() != "" && !l.StartsWith('#'))
            .Select(l => l.Split('\t'))
            .ToList();
}
