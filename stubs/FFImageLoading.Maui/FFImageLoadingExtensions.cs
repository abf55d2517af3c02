// Stand-in for the FFImageLoading.Maui package (not served by any registry here): its MauiAppBuilder hook.
// The app uses none of its image views, so MAUI's own images are left to do the work.
namespace FFImageLoading.Maui;

public static class FFImageLoadingExtensions
{
    public static MauiAppBuilder UseFFImageLoading(this MauiAppBuilder builder) => builder;
}
