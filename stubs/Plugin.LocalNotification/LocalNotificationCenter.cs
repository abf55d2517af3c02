// Stand-in for the Plugin.LocalNotification package (not served by any registry here): the notification
// centre. A notification is "shown" by printing "[notification] Title | Description" (plus " at <time>"
// when it is scheduled); the centre keeps the scheduled ones and the ones shown, by id, until cancelled.
using System.Globalization;

namespace Plugin.LocalNotification;

public class LocalNotificationCenter
{
    public static LocalNotificationCenter Current { get; } = new();

    /// <summary>
    /// Scheduled for later.
    /// </summary>
    public List<NotificationRequest> PendingNotifications { get; } = new();

    /// <summary>
    /// Shown at once.
    /// </summary>
    public List<NotificationRequest> DeliveredNotifications { get; } = new();

    public Task<bool> Show(NotificationRequest request)
    {
        // A new notification with an existing id replaces the old one.
        Remove(request.NotificationId);

        var notifyTime = request.Schedule?.NotifyTime;
        if (notifyTime is DateTime time && time > DateTime.Now)
        {
            PendingNotifications.Add(request);
            Console.WriteLine($"[notification] {request.Title} | {request.Description} at {time.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)}");
        }
        else
        {
            DeliveredNotifications.Add(request);
            Console.WriteLine($"[notification] {request.Title} | {request.Description}");
        }
        return Task.FromResult(true);
    }

    public bool Cancel(params int[] notificationIdList)
    {
        var cancelled = notificationIdList.Where(Remove).ToList();
        if (cancelled.Count > 0)
            Console.WriteLine($"[notification cancelled] {string.Join(", ", cancelled)}");
        return true;
    }

    bool Remove(int id)
    {
        return PendingNotifications.RemoveAll(x => x.NotificationId == id) + DeliveredNotifications.RemoveAll(x => x.NotificationId == id) > 0;
    }
}
