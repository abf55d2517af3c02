/*
 * Settings panel that mirrors stored notification preferences into switches and a threshold
 * slider, then writes each user change back and refreshes the matching subscription. Holiday
 * changes go to the notification service; every other change re-registers push notifications
 * through RegisterForPush. The fire-risk-weighed switch is kept mutually exclusive with the daily
 * and grass-fire switches by toggling the others off.
 */
namespace BrasaNix.Controls;

using BrasaNix.Helpers;
using BrasaNix.Services;

public partial class NotificationSelectorView
{
    /// <summary>
    /// Stays false while the constructor assigns stored values, so the Toggled events those
    /// assignments raise do not write preferences back or re-register.
    /// </summary>
    private readonly bool _isInitialized;
    public NotificationSelectorView()
    {
        InitializeComponent();
        holidaySwitch.IsToggled = Preferences.Get(Constants.Preferences.LocalNotification, Constants.DefaultValues.HolidayLocalNotification);
        fireProhibitionSwitch.IsToggled = Preferences.Get(Constants.Preferences.FireProhibitionPushNotification, Constants.DefaultValues.FireProhibitionPushNotification);
        fireRiskWeighedSwitch.IsToggled = Preferences.Get(Constants.Preferences.FireRiskWeighedPushNotification, Constants.DefaultValues.FireRiskWeighedPushNotification);
        fwiDailySwitch.IsToggled = Preferences.Get(Constants.Preferences.FWIDailyPushNotification, Constants.DefaultValues.FWIDailyPushNotification);
        grassFireRiskSwitch.IsToggled = Preferences.Get(Constants.Preferences.GrassFireRiskPushNotification, Constants.DefaultValues.GrassFireRiskPushNotification);
        thresholdSlider.Value = Preferences.Get(Constants.Preferences.FireRiskIndexThresholdPushNotification, Constants.DefaultValues.FireRiskIndexThresholdPushNotification);
        // Set last; any handler run before this point skips persistence.
        _isInitialized = true;
    }

    private async void holidaySwitch_Toggled(object sender, ToggledEventArgs e)
    {
        if (_isInitialized)
        {
            // The preference is saved before the subscription call, so it keeps the new value even
            // if that call throws and the exception is swallowed.
            Preferences.Set(Constants.Preferences.LocalNotification, e.Value);
            try
            {
                INotificationService notificationService = ViewModelLocator.Resolve<INotificationService>();

                if (e.Value)
                {
                    await notificationService.SubscribeToHolidays();
                }
                else
                {
                    await notificationService.UnsubscribeToHolidays();
                }
            }
            catch (Exception)
            {

            }
        }
    }

    private void fireProhibitionSwitch_Toggled(object sender, ToggledEventArgs e)
    {
        if (_isInitialized)
        {
            Preferences.Set(Constants.Preferences.FireProhibitionPushNotification, e.Value);
            RegisterForPush();
        }
    }

    private void fireRiskWeighedSwitch_Toggled(object sender, ToggledEventArgs e)
    {
        if (_isInitialized)
        {
            Preferences.Set(Constants.Preferences.FireRiskWeighedPushNotification, e.Value);
            RegisterForPush();
        }

        // Runs even before initialization. Switching another control off raises its own Toggled,
        // which then saves false and calls RegisterForPush again.
        if (e.Value)
        {
            fwiDailySwitch.IsToggled = false;
            grassFireRiskSwitch.IsToggled = false;
        }
    }

    private void fwiDailySwitch_Toggled(object sender, ToggledEventArgs e)
    {
        if (_isInitialized)
        {
            Preferences.Set(Constants.Preferences.FWIDailyPushNotification, e.Value);
            RegisterForPush();
        }

        if (e.Value)
        {
            fireRiskWeighedSwitch.IsToggled = false;
        }
    }

    private void grassFireRiskSwitch_Toggled(object sender, ToggledEventArgs e)
    {
        if (_isInitialized)
        {
            Preferences.Set(Constants.Preferences.GrassFireRiskPushNotification, e.Value);
            RegisterForPush();
        }

        if (e.Value)
        {
            fireRiskWeighedSwitch.IsToggled = false;
        }
    }

    private void thresholdSlider_ValueChanged(object sender, ValueChangedEventArgs e)
    {
        // Math.Round uses banker's rounding by default, so 2.6 becomes 3 and 2.5 becomes 2.
        // Assigning the rounded value raises this handler once more, and the rounding then leaves
        // the value unchanged.
        var newStep = Math.Round(e.NewValue);
        var slider = (Slider)sender;
        slider.Value = newStep;
    }

    private void thresholdSlider_DragCompleted(object sender, EventArgs e)
    {
        // The threshold is saved only when a drag ends, not on every intermediate value.
        if (_isInitialized)
        {
            var slider = (Slider)sender;
            Preferences.Set(Constants.Preferences.FireRiskIndexThresholdPushNotification, (int)slider.Value);
            RegisterForPush();
        }
    }

    private void RegisterForPush()
    {
        // Errors from resolving or registering are swallowed, so a toggle never fails visibly.
        try
        {
            var pushNotificationService = ViewModelLocator.Resolve<IPushNotificationService>();
            pushNotificationService.RegisterForPushNotificationsWithDelay(3000);
        }
        catch (Exception)
        {

        }
    }
}
