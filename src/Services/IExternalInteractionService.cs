/*
 * Hands the user off to outside apps and sites: a map at a location, a video by id, the social
 * profiles, an arbitrary URI, the store, and sharing a file path. Every member returns a Task for
 * callers to await.
 */
namespace BrasaNix.Services
{
    using System.Threading.Tasks;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Shapes;
    using Microsoft.Maui.Devices.Sensors;

    using Location = Microsoft.Maui.Devices.Sensors.Location;

    public interface IExternalInteractionService
    {
        Task OpenMapsAsync(Location location);
        Task OpenYoutubeAsync(string videoId);
        Task OpenFacebookLinkAsync();
        Task OpenInstagramLinkAsync();
        Task OpenTwitterLinkAsync();
        Task OpenURI(string uri);
        Task OpenStoreAsync();
        Task ShareOnSocialMedia(string path);
    }
}
