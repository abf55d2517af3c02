// Stand-in for the CommunityToolkit.Maui package (not served by any registry here): the app only
// declares this converter in OverviewPage.xaml's resources; no binding uses it.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

public class MathExpressionConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
