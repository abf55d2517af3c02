using System.Globalization;

namespace BrasaNix.Converters;

/// <summary>
/// Runs the added converters one after another, each on the previous one's result.
/// </summary>
public class ChainedConverter : IValueConverter
{
    private readonly List<IValueConverter> converters = new();

    public void Add(IValueConverter converter) => converters.Add(converter);

    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        foreach (var converter in converters)
            value = converter.Convert(value, targetType, parameter, culture);
        return value;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}
