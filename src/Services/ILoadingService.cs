/*
 * Shows and dismisses a loading screen, each as an awaitable operation.
 */
namespace BrasaNix.Services
{
    using System.Threading.Tasks;

    public interface ILoadingService
    {
        Task ShowLoadingScreen();
        Task DismissLoadingScreen();
    }
}
