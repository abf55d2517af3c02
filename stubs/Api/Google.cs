// Stand-in for the Google Geocoding (reverse geocode), Places Autocomplete and Place Details calls the app
// makes, answered from the gazetteer in data/places.tsv in the shapes Google uses (snake_case names).
namespace BrasaNix.Api;

public static class Google
{
    /// <summary>
    /// Any language but "en", null included, is answered in Swedish, where Google answers in the
    /// language asked for.
    /// </summary>
    static string Lang(string language) => language == "en" ? "en" : "sv";

    static string Country(string lang) => (string)Data.Messages[lang]["country"];

    static List<object> AddressComponents(Place p, string lang) => new()
    {
        new { long_name = p.Name, short_name = p.Name, types = new[] { "locality", "political" } },
        new { long_name = p.Municipality, short_name = p.Municipality, types = new[] { "postal_town" } },
        new { long_name = p.Municipality + (lang == "sv" ? " kommun" : " Municipality"), short_name = p.Municipality, types = new[] { "administrative_area_level_2", "political" } },
        new { long_name = Data.CountyName(p.County, lang), short_name = Data.CountyName(p.County, lang), types = new[] { "administrative_area_level_1", "political" } },
        new { long_name = Country(lang), short_name = "SE", types = new[] { "country", "political" } }
    };

    /// <summary>
    /// location_type is always APPROXIMATE here, where Google's varies with the precision of the
    /// result, such as ROOFTOP.
    /// </summary>
    static object Geometry(Place p) => new { location = new { lat = p.Lat, lng = p.Lng }, location_type = "APPROXIMATE" };

    /// <summary>latlng=lat,lng: the nearest gazetteer place; ZERO_RESULTS outside Sweden.</summary>
    public static object Geocode(string latlng, string language)
    {
        var parts = (latlng ?? "").Split(',');
        if (parts.Length != 2 || !Data.TryNumber(parts[0], out var lat) || !Data.TryNumber(parts[1], out var lng))
            return new { results = Array.Empty<object>(), status = "INVALID_REQUEST" };
        // Points outside Sweden get ZERO_RESULTS, where Google returns addresses there too;
        // inside, only the single nearest place comes back, not a list of results.
        if (!Data.InSweden(lat, lng))
            return new { results = Array.Empty<object>(), status = "ZERO_RESULTS" };

        var lang = Lang(language);
        var p = Data.Nearest(lat, lng);
        return new
        {
            results = new[]
            {
                new
                {
                    place_id = p.Id,
                    formatted_address = $"{p.Name}, {Country(lang)}",
                    address_components = AddressComponents(p, lang),
                    geometry = Geometry(p),
                    types = new[] { "locality", "political" }
                }
            },
            status = "OK"
        };
    }

    /// <summary>input=...: up to five places whose name starts with the input.</summary>
    public static object Autocomplete(string input, string language)
    {
        var lang = Lang(language);
        var text = (input ?? "").Trim();
        var predictions = text == "" ? new List<object>() : Data.Places
            .Where(p => p.Name.StartsWith(text, StringComparison.OrdinalIgnoreCase))
            .OrderBy(p => p.Name, StringComparer.Create(new System.Globalization.CultureInfo("sv-SE"), true))
            .Take(5)
            .Select(p => (object)new
            {
                description = $"{p.Name}, {Country(lang)}",
                place_id = p.Id,
                structured_formatting = new { main_text = p.Name, secondary_text = Country(lang) },
                types = new[] { "locality", "political", "geocode" }
            })
            .ToList();
        return new { predictions, status = predictions.Count > 0 ? "OK" : "ZERO_RESULTS" };
    }

    /// <summary>place_id=...: the place's details; NOT_FOUND for an unknown id.</summary>
    public static object Details(string placeId, string language)
    {
        var lang = Lang(language);
        var p = Data.Places.FirstOrDefault(x => x.Id == placeId);
        if (p == null)
            return new { status = placeId == null ? "INVALID_REQUEST" : "NOT_FOUND" };

        return new
        {
            result = new
            {
                place_id = p.Id,
                name = p.Name,
                vicinity = p.Municipality,
                address_components = AddressComponents(p, lang),
                geometry = Geometry(p)
            },
            status = "OK"
        };
    }
}
