// Stand-in for the Plugin.LocalNotification package (not served by any registry here): what a local
// notification says, when it is due and its Android options.
namespace Plugin.LocalNotification;

public class NotificationRequest
{
    public int NotificationId { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public NotificationRequestSchedule Schedule { get; set; } = new();

    public AndroidOptions Android { get; } = new();
}

public class NotificationRequestSchedule
{
    /// <summary>
    /// When to show the notification; null shows it at once.
    /// </summary>
    public DateTime? NotifyTime { get; set; }
}

public class AndroidOptions
{
    public AndroidOption.AndroidPriority Priority { get; set; } = AndroidOption.AndroidPriority.Default;

    public string ChannelId { get; set; }
}

/// <summary>
/// A class, not a namespace: the app writes AndroidOption.AndroidPriority.Max with only
/// "using Plugin.LocalNotification;", and a using directive does not bring nested namespaces in.
/// </summary>
public static class AndroidOption
{
    public enum AndroidPriority
    {
        Default = 0,
        Max = 2
    }
}
