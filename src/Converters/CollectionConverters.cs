/*
 * Converters that count the items of a bound value through one shared Count method. The count is
 * either returned as a length or compared with zero to decide visibility.
 */
using System.Collections;
using System.Globalization;

namespace BrasaNix.Converters;

/// <summary>
/// True when the bound list has at least one item; null or empty gives false.
/// </summary>
public class EmptyArrayToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => CollectionLengthConverter.Count(value) > 0;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// Gives the same result as EmptyArrayToBoolConverter, since both compare Count with zero.
/// </summary>
public class CollectionHasElementsConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => CollectionLengthConverter.Count(value) > 0;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// Number of items in the bound list, 0 for null.
/// </summary>
public class CollectionLengthConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => Count(value);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();

    /// <summary>
    /// An ICollection reports its Count without enumeration, and any other sequence is enumerated
    /// in full. Strings are excluded, so "abc" counts 0 rather than 3. Null and non-enumerable
    /// values give 0.
    /// </summary>
    internal static int Count(object value)
    {
        if (value is ICollection collection)
            return collection.Count;
        if (value is IEnumerable enumerable and not string)
            return enumerable.Cast<object>().Count();
        return 0;
    }
}
