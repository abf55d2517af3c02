/*
 * Reads the current UI culture to choose Swedish or English wording for language checks, county
 * names and municipality labels.
 */
namespace BrasaNix.Helpers;

public static class LocaleHelper
{
    public static string CurrentLanguageCode()
    {
        return System.Globalization.CultureInfo.CurrentUICulture?.TwoLetterISOLanguageName ?? "sv-SE";
    }

    public static bool CurrentLanguageIsSwedish()
    {
        // The invariant culture reports "iv", so it counts as Swedish as well.
        return CurrentLanguageCode().StartsWith("sv") || CurrentLanguageCode().StartsWith("iv");
    }

    public static bool CheckSwedishResponse(string country)
    {
        return country.ToLower().Equals("sverige") || country.ToLower().Equals("sweden");
    }

    /// <summary>
    /// English turns "Stockholms län" into "Stockholm county". Swedish turns "Kalmar county" into
    /// "Kalmars län", which the next line corrects to "Kalmar län".
    /// </summary>
    public static string GetTranslatedCounty(this string county)
    {
        var translatedCounty = !CurrentLanguageIsSwedish() ? county.Replace("s län", " county").Replace("län", "county") : county.Replace(" county", "s län").Replace(" County", "s län");
        // These counties take no genitive s in Swedish, so the s added above is removed again.
        return translatedCounty.Replace("Blekinges", "Blekinge").Replace("Kalmars", "Kalmar").Replace("Skånes", "Skåne").Replace("Uppsalas", "Uppsala").Replace("Örebros", "Örebro");
    }

    public static string GetTranslatedMunicipalityFormat(string municipality)
    {
        return CurrentLanguageIsSwedish() ? "Kommun: " + municipality : "Municipality: " + municipality;
    }
}
