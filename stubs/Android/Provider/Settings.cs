// Stand-in for the Android API (Mono.Android, only on a device): system settings; the device id answers
// PHONE_DEVICE_ID (default phone-stand-in-1).
using Android.Content;

namespace Android.Provider;

public static class Settings
{
    public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS";

    public static class Secure
    {
        public const string AndroidId = "android_id";

        public static string GetString(ContentResolver resolver, string name) => name switch
        {
            AndroidId => Environment.GetEnvironmentVariable("PHONE_DEVICE_ID") is { Length: > 0 } id ? id : "phone-stand-in-1",
            _ => null
        };
    }
}
