/*
 * Fetches the holiday notices for the current language and schedules a local notification for each
 * notice still in the future, up to a fixed cap. The notifications are numbered upward from a
 * fixed base id. Cancelling ignores what was actually scheduled and cancels the whole id block the
 * cap allows, so both methods must keep the same base and count.
 */
namespace BrasaNix.Services
{
    using System.Linq;
    using System.Threading.Tasks;

    using BrasaNix.Models;
    using Plugin.LocalNotification;

    /// <summary>
    /// Schedules a local notification for each coming holiday notice, and cancels them again.
    /// </summary>
    public class NotificationService : INotificationService
    {
        /// <summary>
        /// Holiday notifications take the ids from here on; push notifications start at 150000.
        /// </summary>
        private const int FirstHolidayNotificationId = 100000;
        /// <summary>
        /// Caps both how many notices are scheduled and the id range cancelled; 100 gives ids
        /// 100000 through 100099.
        /// </summary>
        private const int MaxHolidayNotifications = 100;

        private readonly IWebService webService;

        public NotificationService(IWebService webService)
        {
            this.webService = webService;
        }

        public async Task SubscribeToHolidays()
        {
            var notices = await webService.FetchList<LocalNotificationModel>($"{Constants.API.LocalNotices}{webService.LanguageSuffix()}");

            var id = FirstHolidayNotificationId;
            // Past notices are dropped before the cap applies, and an empty list from a failed
            // fetch schedules nothing.
            foreach (var notice in notices.Where(n => n.Date > DateTime.Now).Take(MaxHolidayNotifications))
            {
                var request = new NotificationRequest
                {
                    NotificationId = id++,
                    Title = notice.Title,
                    Description = notice.MainBody,
                    Schedule = { NotifyTime = notice.Date },
                    Android = { ChannelId = Platforms.Android.Constants.NotificationChannelId }
                };
                await LocalNotificationCenter.Current.Show(request);
            }
        }

        public Task UnsubscribeToHolidays()
        {
            LocalNotificationCenter.Current.Cancel(Enumerable.Range(FirstHolidayNotificationId, MaxHolidayNotifications).ToArray());
            return Task.CompletedTask;
        }
    }
}
