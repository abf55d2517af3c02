// Stand-in for the Controls.UserDialogs.Maui package (not served by any registry here): its MauiAppBuilder
// hook; the app's set-up action is run once, as the platform set-up would.
namespace Controls.UserDialogs.Maui;

public static class UserDialogsExtensions
{
    public static MauiAppBuilder UseUserDialogs(this MauiAppBuilder builder, Action configure = null)
    {
        configure?.Invoke();
        return builder;
    }
}
