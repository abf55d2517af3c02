// Stand-in for the Mopups package (not served by any registry here): its MauiAppBuilder hook. Popups here
// are modal pages, so there is no platform hook to install; the popup service is registered for injection.
using Microsoft.Extensions.DependencyInjection.Extensions;
using Mopups.Interfaces;

namespace Mopups.Services;

public static class MopupsBuilderExtensions
{
    public static MauiAppBuilder ConfigureMopups(this MauiAppBuilder builder)
    {
        builder.Services.TryAddSingleton(MopupService.Instance);
        return builder;
    }
}
