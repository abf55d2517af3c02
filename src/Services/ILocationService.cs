/*
 * Location permission and position lookup. It checks permission, requests it in two variants,
 * reads the device position, and reverse geocodes the current position or given coordinates into a
 * GoogleReverseGeocoding result.
 */
namespace BrasaNix.Services
{
    using System.Threading.Tasks;
    using Microsoft.Maui.ApplicationModel;
    using Microsoft.Maui.Devices.Sensors;

    using BrasaNix.Models;

    public interface ILocationService
    {
        Task<bool> HasUserGivenLocationPermission();
        /// <summary>
        /// The tuple is unnamed. Callers read the flag as Item1 and the Location as Item2, or
        /// deconstruct it.
        /// </summary>
        Task<(bool, Location)> GeoLocationRequest();
        Task<PermissionStatus> RequestPermissionAsync();
        Task<PermissionStatus> SimpleRequestPermissionAsync();
        Task<GoogleReverseGeocoding> ReverseGeocodeMyPosition();
        Task<GoogleReverseGeocoding> ReverseGeoCodeLocation(double latitude, double longitude);
    }
}
