// Stand-in for the Android API (Mono.Android, only on a device): an intent and its flags.
namespace Android.Content;

public class Intent
{
    public Intent(string action, Android.Net.Uri uri)
    {
        Action = action;
        Data = uri;
    }

    public string Action { get; }

    public Android.Net.Uri Data { get; }

    public ActivityFlags Flags { get; private set; }

    public Intent AddFlags(ActivityFlags flags)
    {
        Flags |= flags;
        return this;
    }
}

[Flags]
public enum ActivityFlags
{
    NewTask = 0x10000000
}
