/*
 * Registers for push notifications, either awaited with a boolean result or through a delayed call
 * that returns nothing.
 */
namespace BrasaNix.Services
{
    using System.Threading.Tasks;

    public interface IPushNotificationService
    {
        Task<bool> RegisterForPushNotificationsAsync();
        /// <summary>
        /// The delay is in milliseconds and defaults to 3000 (three seconds). The void return gives
        /// callers nothing to await.
        /// </summary>
        void RegisterForPushNotificationsWithDelay(int milliseconds = 3000);
    }
}
