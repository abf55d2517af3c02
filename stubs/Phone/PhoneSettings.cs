// Phone stand-in: the settings of the device the app runs on (see the PHONE_* environment variables).
using System.Globalization;

namespace Phone;

public sealed class PhoneSettings
{
    public string DataDir { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "phone-data");
    public string Api { get; set; }
    /// <summary>
    /// A fixed default position stands in for the GPS fix a real device would report.
    /// </summary>
    public double Latitude { get; set; } = 59.3293;
    public double Longitude { get; set; } = 18.0686;
    public bool Offline { get; set; }
    public bool PermissionGranted { get; set; } = true;
    public bool GpsOn { get; set; } = true;
    public string Culture { get; set; } = "sv-SE";
    /// <summary>
    /// A fixed device id, where a real phone reports its own.
    /// </summary>
    public string DeviceId { get; set; } = "phone-stand-in-1";
    /// <summary>Longest wait for the app to settle after a command.</summary>
    public TimeSpan SettleTimeout { get; set; } = TimeSpan.FromSeconds(2);

    public static PhoneSettings FromEnvironment()
    {
        var s = new PhoneSettings();
        string Env(string name) => Environment.GetEnvironmentVariable(name) is { Length: > 0 } v ? v : null;
        if (Env("PHONE_DATA") is { } data) s.DataDir = Path.GetFullPath(data);
        s.Api = Env("PHONE_API");
        if (Env("PHONE_POSITION") is { } pos)
        {
            var parts = pos.Split(',');
            s.Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture);
            s.Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture);
        }
        s.Offline = Env("PHONE_OFFLINE") == "1";
        s.PermissionGranted = !string.Equals(Env("PHONE_PERMISSION"), "denied", StringComparison.OrdinalIgnoreCase);
        s.GpsOn = !string.Equals(Env("PHONE_GPS"), "off", StringComparison.OrdinalIgnoreCase);
        s.Culture = Env("PHONE_CULTURE") ?? s.Culture;
        s.DeviceId = Env("PHONE_DEVICE_ID") ?? s.DeviceId;
        return s;
    }

    /// <summary>Writes the settings back to the environment, so that other stand-ins reading PHONE_* agree.</summary>
    internal void Export()
    {
        Environment.SetEnvironmentVariable("PHONE_DATA", DataDir);
        Environment.SetEnvironmentVariable("PHONE_API", Api);
        Environment.SetEnvironmentVariable("PHONE_POSITION", string.Create(CultureInfo.InvariantCulture, $"{Latitude},{Longitude}"));
        Environment.SetEnvironmentVariable("PHONE_OFFLINE", Offline ? "1" : null);
        Environment.SetEnvironmentVariable("PHONE_PERMISSION", PermissionGranted ? "granted" : "denied");
        Environment.SetEnvironmentVariable("PHONE_GPS", GpsOn ? null : "off");
        Environment.SetEnvironmentVariable("PHONE_CULTURE", Culture);
        Environment.SetEnvironmentVariable("PHONE_DEVICE_ID", DeviceId);
    }
}
