using System.Globalization;
using BrasaNix.Helpers;
using BrasaNix.Models;
using static BrasaNix.Converters.ApiDates;

namespace BrasaNix.Converters;

// The API's dates are strings in the form DateHelper reads: yyyy-MM-ddTHH:mm:ss.
static class ApiDates
{
    /// <summary>
    /// A date string as the API writes it, from a DateTime or a non-empty string; else null.
    /// </summary>
    public static string ApiDate(object value) => value switch
    {
        DateTime date => date.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture),
        string date when date.Length > 0 => date,
        _ => null
    };
}

/// <summary>
/// The hour of a forecast date ("Kl. 07" in Swedish, "07" in English).
/// </summary>
public class DateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is string date && date.Length > 0 ? DateHelper.GetStringHoursFromDateTime(date) : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// The time of day of a date string, HH:mm.
/// </summary>
public class DateStringToTimeConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is string date && date.Length > 0
            ? DateTime.ParseExact(date, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture).ToString("HH:mm")
            : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// "Today" or e.g. "Mån 05 maj", from a DateTime (MapPage's CurrentDate) or a date string.
/// </summary>
public class DateToShortDateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => ApiDate(value) is { } date ? DateHelper.GetShortDateString(date) : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// E.g. "Måndag 05 maj", from a date string or a DateTime.
/// </summary>
public class DateToLongDateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => ApiDate(value) is { } date ? DateHelper.GetLongDateString(date) : string.Empty;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// The hours a part-of-day forecast covers ("kl. 08-14"). A plain date string gives its DateTime,
/// so a StringFormat on the binding can format it.
/// </summary>
public class PeriodDateConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value switch
        {
            PeriodForecastModel period => DateHelper.GetStringForDatePeriod(period),
            string date when date.Length > 0 => DateTime.ParseExact(date, "yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture),
            _ => string.Empty
        };

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}
