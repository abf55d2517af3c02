// Stand-in for the Maui.GoogleMaps package (not served by any registry here): its MauiAppBuilder hook. The
// stand-in map draws nothing, so there is no handler or key to register.
namespace Maui.GoogleMaps.Hosting;

public static class AppHostBuilderExtensions
{
    public static MauiAppBuilder UseGoogleMaps(this MauiAppBuilder builder, string apiKey = null) => builder;
}
