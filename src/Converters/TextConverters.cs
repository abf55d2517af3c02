using System.Globalization;
using System.Text.RegularExpressions;
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Converters;

/// <summary>
/// Text for the screen reader: the shown text with its short forms spelled out, "kl. 08" as
/// "klockan 08" and a number range "08-14" as "08 till 14".
/// </summary>
public class AutomationPropertyNameConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var text = value?.ToString() ?? string.Empty;
        text = Regex.Replace(text, @"\b[Kk]l\.\s*", AppResources.clock + " ");
        return Regex.Replace(text, @"(\d)\s*-\s*(\d)", "$1 " + AppResources.to + " $2");
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// A county with the ending of the UI language: "Skåne län" or "Skåne county".
/// </summary>
public class CountyEndingConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is string county ? LocaleHelper.GetTranslatedCounty(county) : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}
