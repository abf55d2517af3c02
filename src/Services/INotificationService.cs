/*
 * Subscribes to and unsubscribes from holiday notifications, each as an awaitable operation.
 */
namespace BrasaNix.Services
{
    using System.Threading.Tasks;

    public interface INotificationService
    {
        Task SubscribeToHolidays();
        Task UnsubscribeToHolidays();
    }
}
