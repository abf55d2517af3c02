// Stand-in for the Android API (Mono.Android, only on a device): the application context the app asks for
// system services, its package name, to start activities (printed as "[intent] <action> <data>") and for
// its content resolver.
using Android.Locations;
using Android.Views.InputMethods;

namespace Android.Content;

public abstract class Context
{
    public const string InputMethodService = "input_method";
    public const string LocationService = "location";

    public virtual string PackageName => "se.brasanix.app";

    public ContentResolver ContentResolver { get; } = new();

    public object GetSystemService(string name) => name switch
    {
        InputMethodService => new InputMethodManager(),
        LocationService => new LocationManager(),
        _ => null
    };

    public void StartActivity(Intent intent)
    {
        Console.WriteLine($"[intent] {intent.Action} {intent.Data}");
    }
}

public class ContentResolver
{
}
