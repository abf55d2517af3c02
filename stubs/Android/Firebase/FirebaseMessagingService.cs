// Stand-in for Firebase Cloud Messaging (the Xamarin.Firebase.Messaging binding, only on a device): the
// service that receives new push tokens and messages; the phone stand-in calls OnNewToken and
// OnMessageReceived as the Firebase library would.
namespace Firebase.Messaging;

public class FirebaseMessagingService
{
    public virtual void OnNewToken(string token)
    {
    }

    public virtual void OnMessageReceived(RemoteMessage message)
    {
    }
}

public class RemoteMessage
{
    readonly Notification notification;

    /// <summary>
    /// A message with a notification part; a data-only message has neither title nor body.
    /// </summary>
    public RemoteMessage(string title, string body)
    {
        if (title is not null || body is not null)
            notification = new Notification(title, body);
    }

    public Notification GetNotification() => notification;

    public class Notification
    {
        public Notification(string title, string body)
        {
            Title = title;
            Body = body;
        }

        public string Title { get; }

        public string Body { get; }
    }
}
