/*
 * Shows a location-permission explanation popup and asynchronously returns a boolean outcome.
 */
namespace BrasaNix.Services
{
    using System.Threading.Tasks;

    public interface ILocationPermissionExplanationPopupService
    {
        Task<bool> ShowExplanationPopup();
    }
}
