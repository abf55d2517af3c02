/*
 * Picks the iOS location-access instructions on iOS and the Android text on every other platform.
 */
using BrasaNix.Resources.Translations;

namespace BrasaNix.Helpers;

public static class PlatformHelper
{
    public static string GetLocationAccessInstructions()
    {
        return DeviceInfo.Current.Platform == DevicePlatform.iOS ? AppResources.location_access_instructions_ios : AppResources.location_access_instructions_android;
    }
}
