// Stand-in for the Android API (Mono.Android, only on a device): location providers are on unless
// PHONE_GPS is "off".
namespace Android.Locations;

public class LocationManager
{
    public const string GpsProvider = "gps";

    public bool IsProviderEnabled(string provider) =>
        !string.Equals(Environment.GetEnvironmentVariable("PHONE_GPS"), "off", StringComparison.OrdinalIgnoreCase);
}
