// Stand-in for the CommunityToolkit.Maui package (not served by any registry here): the base of the app's
// XAML popup views; a view with content, nothing more is called.
namespace CommunityToolkit.Maui.Views;

public class Popup : ContentView
{
}
