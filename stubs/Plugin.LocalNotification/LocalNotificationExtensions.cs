// Stand-in for the Plugin.LocalNotification package (not served by any registry here): its MauiAppBuilder
// hook. The stand-in centre needs no platform channel or permission set up.
namespace Plugin.LocalNotification;

public static class LocalNotificationExtensions
{
    public static MauiAppBuilder UseLocalNotification(this MauiAppBuilder builder) => builder;
}
