/*
 * Handles Firebase Cloud Messaging callbacks on Android. When a new registration token arrives, it
 * stores the token and the device's Android ID in secure storage and then asks the shared push
 * notification service to register. When a message arrives, its notification title and body are
 * shown as a local notification.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using AndroidX.Core.App;
using Firebase.Messaging;
using Microsoft.Maui.Storage;
using BrasaNix.Helpers;
using BrasaNix.Services;
using Plugin.LocalNotification;

namespace BrasaNix.Droid.Services;

[Service(Exported = true)]
[IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
public class PushNotificationFirebaseMessagingService : FirebaseMessagingService
{
    private IPushNotificationService _pushNotificationService;

    // The service is resolved from the locator on first access only, and the same instance is then
    // reused.
    private IPushNotificationService PushNotificationService => _pushNotificationService ??= ViewModelLocator.Resolve<IPushNotificationService>();

    public override async void OnNewToken(string token)
    {
        base.OnNewToken(token);
        try
        {
            var oldtoken = await SecureStorage.GetAsync(Constants.PushNotifications.Token);
            // A null token, or one equal to the stored value, leaves secure storage untouched.
            if (token != null && token != oldtoken)
            {
                await SecureStorage.SetAsync(Constants.PushNotifications.Token, token);
            }

            var deviceId = Settings.Secure.GetString(Android.App.Application.Context.ContentResolver, Settings.Secure.AndroidId);
            var oldDeviceId = await SecureStorage.GetAsync(Constants.PushNotifications.DeviceId);
            if (deviceId != null && deviceId != oldDeviceId)
            {
                await SecureStorage.SetAsync(Constants.PushNotifications.DeviceId, deviceId);
            }

            // Registration runs only after both the token and the device ID have been stored.
            await PushNotificationService.RegisterForPushNotificationsAsync();
        }
        catch (Exception e)
        {
        }
    }

    // Starts at 150000 and goes up by one after each notification is shown, so notifications from
    // this instance get distinct IDs instead of replacing each other.
    private int _notificationId = 150000;

    public override void OnMessageReceived(RemoteMessage remoteMessage)
    {
        base.OnMessageReceived(remoteMessage);

        ShowNotification(remoteMessage);
    }

    private async void ShowNotification(RemoteMessage remoteMessage)
    {
        // This is null when remoteMessage is null or the message has no notification payload, and
        // Title and Description are then null.
        var message = remoteMessage?.GetNotification();

        var request = new NotificationRequest
        {
            NotificationId = _notificationId,
            Title = message?.Title,
            Description = message?.Body,
            Android =
            {
                Priority = AndroidOption.AndroidPriority.Max
            }
        };

        await LocalNotificationCenter.Current.Show(request);

        // The ID is bumped only after Show completes.
        _notificationId++;
    }
}
