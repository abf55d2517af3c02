// Stand-in for the CommunityToolkit.Maui package (not served by any registry here): the look of a snackbar.
namespace CommunityToolkit.Maui.Core;

public class SnackbarOptions
{
    public Color BackgroundColor { get; set; } = Colors.LightGray;

    public Color TextColor { get; set; } = Colors.Black;
}
