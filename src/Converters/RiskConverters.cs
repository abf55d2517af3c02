using System.Globalization;
using BrasaNix.Helpers;
using BrasaNix.Models.Enums;

namespace BrasaNix.Converters;

/// <summary>
/// Text colour for a risk number drawn on its risk colour: dark on the light colours, white on the
/// dark ones.
/// </summary>
public class NumberToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        var background = Color.FromArgb(ColorHelper.GetColorForRiskIndex(value is int index ? index : 0));
        var luminance = 0.299 * background.Red + 0.587 * background.Green + 0.114 * background.Blue;
        return luminance > 0.5 ? Color.FromArgb("#1F1F1F") : Colors.White;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

public class RiskLevelToColorConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => Color.FromArgb(ColorHelper.GetColorForRiskIndex(value is int index ? index : Constants.RiskLevel.Error));

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// Risk level text; the parameter picks the scale: none or 1 risk, 2 forest, 3 fuel, 4 grass,
/// 5 the grass legend image.
/// </summary>
public class RiskLevelToTextConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not int level)
            return string.Empty;

        var scale = parameter == null ? 1 : System.Convert.ToInt32(parameter, CultureInfo.InvariantCulture);
        return scale switch
        {
            2 => RiskLevelTextHelper.GetRiskTextForest(level),
            3 => RiskLevelTextHelper.GetRiskTextFuel(level),
            4 => RiskLevelTextHelper.GetRiskTextGrass(level),
            5 => RiskLevelTextHelper.GetRiskTextGrassImg(level),
            _ => RiskLevelTextHelper.GetRiskText(level)
        };
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// The icon of a fire-ban status (its image name).
/// </summary>
public class FireProhibitionStatusToIconTextConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not FireProhibitionStatus status)
            return null;

        var icon = status switch
        {
            FireProhibitionStatus.NoFireProhibition => Constants.Icons.NoProhibition,
            FireProhibitionStatus.StrictFireProhibition => Constants.Icons.StrictFireProhibition,
            FireProhibitionStatus.FireProhibition or FireProhibitionStatus.OtherFireProhibition => Constants.Icons.FireProhibition,
            _ => Constants.Icons.ProhibitionNotSpecified
        };
        return icon;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}

/// <summary>
/// True for a known fire-ban status, and while no status is loaded (so the risk card does not wait
/// for the fire-ban answer); false for a value outside the enum.
/// </summary>
public class FireProhibitionStatusToBoolConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is not FireProhibitionStatus status || Enum.IsDefined(status);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotImplementedException();
}
