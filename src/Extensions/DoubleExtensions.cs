using System.Globalization;

namespace BrasaNix.Extensions;

public static class DoubleExtensions
{
    /// <summary>
    /// The number with a "." decimal separator whatever the UI culture, as the API's URLs need.
    /// </summary>
    public static string ToStringWithPeriodSeparator(this double value)
        => value.ToString(CultureInfo.InvariantCulture);
}
