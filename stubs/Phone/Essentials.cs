// Phone stand-in: the device side of MAUI Essentials (Preferences, SecureStorage, FileSystem, Connectivity,
// Geolocation, VersionTracking, AppInfo, DeviceInfo, Launcher, Browser, Email, Share, PhoneDialer, Map,
// Screenshot), plugged in through the Essentials' internal SetDefault/SetCurrent.
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Media;
using Microsoft.Maui.Networking;
using Microsoft.Maui.Storage;

namespace Phone;

static class Essentials
{
    public static PhoneConnectivity Connectivity { get; private set; }

    public static void Plug(PhoneSettings settings)
    {
        var dir = settings.DataDir;
        Set(typeof(Preferences), new PhonePreferences(Path.Combine(dir, "preferences.json")));
        Set(typeof(SecureStorage), new PhoneSecureStorage(Path.Combine(dir, "securestorage.json")));
        Set(typeof(FileSystem), new PhoneFileSystem(dir));
        Set(typeof(Microsoft.Maui.Networking.Connectivity), Connectivity = new PhoneConnectivity(!settings.Offline));
        Set(typeof(Geolocation), new PhoneGeolocation(settings));
        Set(typeof(AppInfo), new PhoneAppInfo());
        Set(typeof(VersionTracking), new PhoneVersionTracking(Path.Combine(dir, "versions.json")));
        Set(typeof(DeviceInfo), new PhoneDeviceInfo());
        Set(typeof(Launcher), new PhoneLauncher());
        Set(typeof(Browser), new PhoneBrowser());
        Set(typeof(Email), new PhoneEmail());
        Set(typeof(Share), new PhoneShare());
        Set(typeof(PhoneDialer), new PhonePhoneDialer());
        Set(typeof(Map), new PhoneMap());
        Set(typeof(Screenshot), new PhoneScreenshot());
        Microsoft.Maui.Controls.DependencyService.RegisterSingleton<Microsoft.Maui.Controls.Internals.IFontNamedSizeService>(new PhoneFontSizes());
        // MainThread answers from the phone's UI thread.
        typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .Invoke(null, [(Func<bool>)(() => UiThread.Instance.IsCurrent), (Action<Action>)UiThread.Instance.Enqueue]);
    }

    static void Set(Type api, object implementation)
    {
        var method = api.GetMethods(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)
            .First(m => m.Name is "SetDefault" or "SetCurrent" && m.GetParameters().Length == 1);
        method.Invoke(null, [implementation]);
    }

    internal static Dictionary<string, T> Load<T>(string file) =>
        File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, T>>(File.ReadAllText(file)) : new();

    internal static void Save<T>(string file, Dictionary<string, T> values)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
    }
}

/// <summary>Preferences in a JSON file: one object per shared name ("" for the default), values kept as invariant text.</summary>
sealed class PhonePreferences(string file) : IPreferences
{
    readonly object _lock = new();
    readonly Dictionary<string, Dictionary<string, string>> _values = Essentials.Load<Dictionary<string, string>>(file);

    Dictionary<string, string> Shared(string sharedName)
    {
        if (!_values.TryGetValue(sharedName ?? "", out var values)) _values[sharedName ?? ""] = values = new();
        return values;
    }

    public bool ContainsKey(string key, string sharedName = null) { lock (_lock) return Shared(sharedName).ContainsKey(key); }

    public void Remove(string key, string sharedName = null)
    {
        lock (_lock) { Shared(sharedName).Remove(key); Essentials.Save(file, _values); }
    }

    public void Clear(string sharedName = null)
    {
        lock (_lock) { Shared(sharedName).Clear(); Essentials.Save(file, _values); }
    }

    public void Set<T>(string key, T value, string sharedName = null)
    {
        if (value == null) { Remove(key, sharedName); return; }
        string text = value switch
        {
            DateTime d => d.ToBinary().ToString(CultureInfo.InvariantCulture),
            DateTimeOffset o => o.ToString("O", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString()
        };
        lock (_lock) { Shared(sharedName)[key] = text; Essentials.Save(file, _values); }
    }

    public T Get<T>(string key, T defaultValue, string sharedName = null)
    {
        string text;
        lock (_lock) if (!Shared(sharedName).TryGetValue(key, out text)) return defaultValue;
        var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
        object value = type == typeof(string) ? text
            : type == typeof(DateTime) ? DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture))
            : type == typeof(DateTimeOffset) ? DateTimeOffset.Parse(text, CultureInfo.InvariantCulture)
            : Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        return (T)value;
    }
}

sealed class PhoneSecureStorage(string file) : ISecureStorage
{
    readonly object _lock = new();
    readonly Dictionary<string, string> _values = Essentials.Load<string>(file);

    public Task<string> GetAsync(string key)
    {
        // Values are kept unencrypted in a plain JSON file, unlike MAUI's SecureStorage, which
        // encrypts them with the platform's key store.
        lock (_lock) return Task.FromResult(_values.TryGetValue(key, out var v) ? v : null);
    }

    public Task SetAsync(string key, string value)
    {
        lock (_lock) { _values[key] = value; Essentials.Save(file, _values); }
        return Task.CompletedTask;
    }

    public bool Remove(string key)
    {
        lock (_lock) { var removed = _values.Remove(key); Essentials.Save(file, _values); return removed; }
    }

    public void RemoveAll()
    {
        lock (_lock) { _values.Clear(); Essentials.Save(file, _values); }
    }
}

sealed class PhoneFileSystem : IFileSystem
{
    public PhoneFileSystem(string dataDir)
    {
        AppDataDirectory = Directory.CreateDirectory(Path.Combine(dataDir, "files")).FullName;
        CacheDirectory = Directory.CreateDirectory(Path.Combine(dataDir, "cache")).FullName;
    }

    public string CacheDirectory { get; }
    public string AppDataDirectory { get; }

    // The app package's files are the files beside the program.
    static string PackageFile(string name) => Path.Combine(AppContext.BaseDirectory, name);

    public Task<Stream> OpenAppPackageFileAsync(string filename) =>
        File.Exists(PackageFile(filename))
            ? Task.FromResult<Stream>(File.OpenRead(PackageFile(filename)))
            : Task.FromException<Stream>(new FileNotFoundException(filename));

    public Task<bool> AppPackageFileExistsAsync(string filename) => Task.FromResult(File.Exists(PackageFile(filename)));
}

sealed class PhoneConnectivity(bool online) : IConnectivity
{
    public bool Online { get; private set; } = online;
    /// <summary>
    /// Connectivity is fixed by the Offline setting and reports only a WiFi profile while online,
    /// unlike MAUI on a device, which reports the real network; it changes only through SetOnline,
    /// which raises ConnectivityChanged with a null sender.
    /// </summary>
    public IEnumerable<ConnectionProfile> ConnectionProfiles => Online ? [ConnectionProfile.WiFi] : [];
    public NetworkAccess NetworkAccess => Online ? NetworkAccess.Internet : NetworkAccess.None;
    public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

    public void SetOnline(bool online)
    {
        if (Online == online) return;
        Online = online;
        ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(NetworkAccess, ConnectionProfiles));
    }
}

sealed class PhoneGeolocation(PhoneSettings settings) : IGeolocation
{
    public bool IsListeningForeground { get; private set; }
    public bool IsEnabled => settings.GpsOn;
    public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged;
    public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed;

    /// <summary>
    /// Every location in this stub is the fixed point from the settings, stamped with the current
    /// time, where MAUI asks the device's location provider.
    /// </summary>
    Location Here() => new(settings.Latitude, settings.Longitude, DateTimeOffset.Now);

    public Task<Location> GetLastKnownLocationAsync()
    {
        // This throws at the call itself, unlike MAUI's async method, which puts the permission
        // exception in the returned task.
        if (!settings.PermissionGranted) throw new PermissionException("Location permission was not granted.");
        return Task.FromResult(settings.GpsOn ? Here() : null);
    }

    public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
    {
        if (!settings.PermissionGranted) throw new PermissionException("Location permission was not granted.");
        if (!settings.GpsOn) throw new FeatureNotEnabledException("Location services are not enabled on the device.");
        return Task.FromResult(Here());
    }

    public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request)
    {
        // LocationChanged is raised once at the start with the fixed point and never again,
        // whereas MAUI keeps raising it as the device moves.
        IsListeningForeground = settings.PermissionGranted && settings.GpsOn;
        if (IsListeningForeground) LocationChanged?.Invoke(this, new GeolocationLocationChangedEventArgs(Here()));
        return Task.FromResult(IsListeningForeground);
    }

    public void StopListeningForeground() => IsListeningForeground = false;
}

sealed class PhoneAppInfo : IAppInfo
{
    /// <summary>
    /// Name, package, version and build are fixed here, where MAUI reads them from the installed
    /// package; ShowSettingsUI only prints a line instead of opening the settings screen.
    /// </summary>
    public string PackageName => "se.phone.brasanix";
    public string Name => "BrasaNix";
    public string VersionString => "1.0";
    public Version Version => new(1, 0);
    public string BuildString => "1";
    public void ShowSettingsUI() => Console.WriteLine($"[settings] {PackageName}");
    public AppTheme RequestedTheme => AppTheme.Light;
    public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;
    public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
}

/// <summary>Version history in a file; the first launch ever is the one that finds no earlier run recorded.</summary>
sealed class PhoneVersionTracking : IVersionTracking
{
    readonly Dictionary<string, List<string>> _history;

    public PhoneVersionTracking(string file)
    {
        IsFirstLaunchEver = !File.Exists(file);
        _history = Essentials.Load<List<string>>(file);
        var versions = History("versions");
        var builds = History("builds");
        PreviousVersion = versions.LastOrDefault(v => v != CurrentVersion);
        PreviousBuild = builds.LastOrDefault(b => b != CurrentBuild);
        IsFirstLaunchForCurrentVersion = !versions.Contains(CurrentVersion);
        IsFirstLaunchForCurrentBuild = !builds.Contains(CurrentBuild);
        if (IsFirstLaunchForCurrentVersion) versions.Add(CurrentVersion);
        if (IsFirstLaunchForCurrentBuild) builds.Add(CurrentBuild);
        Essentials.Save(file, _history);
    }

    List<string> History(string key) => _history.TryGetValue(key, out var list) ? list : _history[key] = new();

    /// <summary>
    /// Does nothing in this stub: the history is recorded once in the constructor, where MAUI
    /// records it when Track is called.
    /// </summary>
    public void Track() { }
    public bool IsFirstLaunchEver { get; }
    public bool IsFirstLaunchForCurrentVersion { get; }
    public bool IsFirstLaunchForCurrentBuild { get; }
    public string CurrentVersion => AppInfo.Current.VersionString;
    public string CurrentBuild => AppInfo.Current.BuildString;
    public string PreviousVersion { get; }
    public string PreviousBuild { get; }
    public string FirstInstalledVersion => History("versions").FirstOrDefault();
    public string FirstInstalledBuild => History("builds").FirstOrDefault();
    public IReadOnlyList<string> VersionHistory => History("versions");
    public IReadOnlyList<string> BuildHistory => History("builds");
    public bool IsFirstLaunchForVersion(string version) => CurrentVersion == version && IsFirstLaunchForCurrentVersion;
    public bool IsFirstLaunchForBuild(string build) => CurrentBuild == build && IsFirstLaunchForCurrentBuild;
}

sealed class PhoneDeviceInfo : IDeviceInfo
{
    public string Model => "Phone stand-in";
    public string Manufacturer => "Stand-in";
    public string Name => "phone";
    public string VersionString => "14";
    public Version Version => new(14, 0);
    public DevicePlatform Platform => DevicePlatform.Android;
    public DeviceIdiom Idiom => DeviceIdiom.Phone;
    public DeviceType DeviceType => DeviceType.Virtual;
}

sealed class PhoneLauncher : ILauncher
{
    // The phone has a browser, a mail program, a dialer and a map program, and no other app.
    static bool Can(Uri uri) => uri.Scheme is "http" or "https" or "mailto" or "tel" or "geo";

    public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(Can(uri));

    public Task<bool> OpenAsync(Uri uri)
    {
        if (!Can(uri)) throw new FeatureNotSupportedException($"No app can open {uri}");
        // Nothing is opened: the URI is only printed and reported as opened.
        Console.WriteLine($"[open] {uri}");
        return Task.FromResult(true);
    }

    public Task<bool> OpenAsync(OpenFileRequest request)
    {
        Console.WriteLine($"[open] {request.File.FullPath}");
        return Task.FromResult(true);
    }

    public Task<bool> TryOpenAsync(Uri uri) => Can(uri) ? OpenAsync(uri) : Task.FromResult(false);
}

sealed class PhoneBrowser : IBrowser
{
    public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
    {
        Console.WriteLine($"[open] {uri}");
        return Task.FromResult(true);
    }
}

sealed class PhoneEmail : IEmail
{
    public bool IsComposeSupported => true;

    public Task ComposeAsync(EmailMessage message)
    {
        // Composes nothing; the recipients, subject and body are only printed.
        Console.WriteLine($"[email] {string.Join(", ", message.To ?? [])} | {message.Subject} | {message.Body}");
        return Task.CompletedTask;
    }
}

sealed class PhoneShare : IShare
{
    static Task Print(string what)
    {
        Console.WriteLine($"[share] {what}");
        return Task.CompletedTask;
    }

    public Task RequestAsync(ShareTextRequest request) => Print(string.Join(" ", new[] { request.Title, request.Text, request.Uri }.Where(s => !string.IsNullOrEmpty(s))));
    public Task RequestAsync(ShareFileRequest request) => Print(request.File.FullPath);
    public Task RequestAsync(ShareMultipleFilesRequest request) => Print(string.Join(", ", request.Files.Select(f => f.FullPath)));
}

sealed class PhonePhoneDialer : IPhoneDialer
{
    public bool IsSupported => true;
    /// <summary>
    /// Dials nothing; the number is only printed.
    /// </summary>
    public void Open(string number) => Console.WriteLine($"[call] {number}");
}

sealed class PhoneMap : IMap
{
    public Task OpenAsync(double latitude, double longitude, MapLaunchOptions options)
    {
        // Opens no map program; the coordinates and name are only printed.
        Console.WriteLine(string.Create(CultureInfo.InvariantCulture, $"[map] {latitude},{longitude} {options?.Name}").TrimEnd());
        return Task.CompletedTask;
    }

    public Task OpenAsync(Placemark placemark, MapLaunchOptions options)
    {
        Console.WriteLine($"[map] {placemark.Thoroughfare} {placemark.Locality} {placemark.CountryName} {options?.Name}".Trim());
        return Task.CompletedTask;
    }

    public async Task<bool> TryOpenAsync(double latitude, double longitude, MapLaunchOptions options) { await OpenAsync(latitude, longitude, options); return true; }
    public async Task<bool> TryOpenAsync(Placemark placemark, MapLaunchOptions options) { await OpenAsync(placemark, options); return true; }
}

/// <summary>A screenshot is a 1x1 white PNG: there is no screen to capture.</summary>
sealed class PhoneScreenshot : IScreenshot, IScreenshotResult
{
    static readonly byte[] Png = Convert.FromBase64String(
        "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

    public bool IsCaptureSupported => true;

    public Task<IScreenshotResult> CaptureAsync()
    {
        Console.WriteLine("[screenshot]");
        return Task.FromResult<IScreenshotResult>(this);
    }

    public int Width => 1;
    public int Height => 1;
    /// <summary>
    /// Format and quality are ignored: every read gives the same PNG bytes.
    /// </summary>
    public Task<Stream> OpenReadAsync(ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100) => Task.FromResult<Stream>(new MemoryStream(Png, false));
    public Task CopyToAsync(Stream destination, ScreenshotFormat format = ScreenshotFormat.Png, int quality = 100) => destination.WriteAsync(Png).AsTask();
}

/// <summary>Named font sizes as an Android phone gives them (in sp), for Device.GetNamedSize.</summary>
sealed class PhoneFontSizes : Microsoft.Maui.Controls.Internals.IFontNamedSizeService
{
    /// <summary>
    /// Sizes are fixed per name; the target element type and useOldSizes are ignored.
    /// </summary>
    public double GetNamedSize(Microsoft.Maui.Controls.NamedSize size, Type targetElementType, bool useOldSizes) => size switch
    {
        Microsoft.Maui.Controls.NamedSize.Micro => 10,
        Microsoft.Maui.Controls.NamedSize.Small => 14,
        Microsoft.Maui.Controls.NamedSize.Medium => 17,
        Microsoft.Maui.Controls.NamedSize.Large => 22,
        Microsoft.Maui.Controls.NamedSize.Body => 16,
        Microsoft.Maui.Controls.NamedSize.Header => 14,
        Microsoft.Maui.Controls.NamedSize.Title => 24,
        Microsoft.Maui.Controls.NamedSize.Subtitle => 16,
        Microsoft.Maui.Controls.NamedSize.Caption => 12,
        _ => 14,
    };
}
