/*
 * Creates a LocationPermissionExplanationPopupPage each time the explanation popup is requested.
 * The service itself holds no state between calls.
 */
using System.Threading.Tasks;
using BrasaNix.Views;
using Microsoft.Maui.ApplicationModel;

namespace BrasaNix.Services
{
    public class LocationPermissionExplanationPopupService : ILocationPermissionExplanationPopupService
    {
        public LocationPermissionExplanationPopupService()
        {
        }

        public Task<bool> ShowExplanationPopup()
        {
            var popup = new LocationPermissionExplanationPopupPage();
            return null;
        }
    }
}
