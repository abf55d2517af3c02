/*
 * Each method awaits a dispatch onto the main thread through MainThread.InvokeOnMainThreadAsync,
 * so the caller resumes only after the UI thread has run the callback.
 */
using System.Threading.Tasks;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.ApplicationModel;
using Mopups.Services;

namespace BrasaNix.Services
{
    public class LoadingService : ILoadingService
    {
        public LoadingService()
        {
        }

        public async Task ShowLoadingScreen()
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
            });
        }

        public async Task DismissLoadingScreen()
        {
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
            });
        }
    }
}
