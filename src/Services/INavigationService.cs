/*
 * Navigation by Route value or raw string, plus pushing pages, presenting modals, and popping
 * popups or shell modals.
 */
namespace BrasaNix.Services
{
    using System.Threading.Tasks;
    using Microsoft.Maui.Controls;
    using BrasaNix.Models;

    public interface INavigationService
    {
        /// <summary>
        /// The query defaults to an empty string, so callers can navigate to a route without
        /// parameters.
        /// </summary>
        Task NavigateToAsync(Route route, string query = "");
        Task PresentModalAsync(Page page);
        Task PushAsync(Page page);
        Task PopPopupAsync();
        Task PopShellModalAsync();
        Task NavigateToAsync(string route);
    }
}
