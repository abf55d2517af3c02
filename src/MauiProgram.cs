/*
 * Builds the MAUI app. One fluent chain registers App and each plugin, and gives each font file an
 * alias that the UI refers to by name. Two static handler calls then run, and two services are
 * added to the container before Build returns the app.
 */
using CommunityToolkit.Maui;
using Controls.UserDialogs.Maui;
using FFImageLoading.Maui;
using BrasaNix.ViewModels;
using Maui.GoogleMaps.Hosting;
using Microsoft.Extensions.Logging;
using BrasaNix.Handlers;
using Microsoft.Maui;
using Mopups.Interfaces;
using Mopups.Services;
using Plugin.LocalNotification;
using Microsoft.Maui.Controls;
using BrasaNix.Services;
using BrasaNix.Platforms;

namespace BrasaNix;

public static class MauiProgram
{
	public static MauiApp CreateMauiApp()
	{
		var builder = MauiApp.CreateBuilder();

           builder.UseMauiApp<App>().UseMauiCommunityToolkit().UseLocalNotification().UseFFImageLoading().UseUserDialogs(() => { }).UseGoogleMaps(null).ConfigureMopups().ConfigureFonts(delegate (IFontCollection fonts)
           {
                fonts.AddFont("Poppins-Bold.ttf", "Poppins-Bold");
                fonts.AddFont("OpenSans-SemiBold.ttf", "OpenSans-SemiBold");
                fonts.AddFont("FontAwesomeBrands.otf", "FontAwesomeBrands");
                fonts.AddFont("FontAwesomeRegular.otf", "FontAwesomeRegular");
                fonts.AddFont("FontAwesomeSolid.otf", "FontAwesomeSolid");
            }).ConfigureMauiHandlers(delegate (IMauiHandlersCollection handlers)
            {
            });
        FormHandler.RemoveBorders();
        SearchBarHandler.HideCancelButton();
        // Registering the MopupService.Instance singleton means injected IPopupNavigation works on
        // the same popup stack that NavigationService uses directly.
        builder.Services.AddSingleton((IPopupNavigation)MopupService.Instance);
        // Because the service is transient, every resolution creates a new PlatformService.
        builder.Services.AddTransient<IPlatformService, PlatformService>();
        return builder.Build();
    }
}
