// Stand-in for the CommunityToolkit.Maui package (not served by any registry here): its MauiAppBuilder
// hook. The stand-in's converters, behaviours, popup and snackbar need no platform handlers.
namespace CommunityToolkit.Maui;

public static class AppBuilderExtensions
{
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
