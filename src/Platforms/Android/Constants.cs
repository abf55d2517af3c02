/*
 * Holds the ID and display name of the Android notification channel.
 */
namespace BrasaNix.Platforms.Android;

public class Constants
{
    public const string NotificationChannelId = "BRAUT.Channel";
    public const string NotificationChannelName = "Notiser för BrasaNix";
}
