/*
 * Builds map overlays from downloaded images and formats coordinates for display.
 * GetGroundOverlayImage fetches the image bytes and returns null on any failure. Its result is
 * passed to CreateGroundOverlay, which places the image over an extent and tags it with the layer
 * and date it shows.
 */
using BrasaNix.Models;
using BrasaNix.Models.Enums;
using Maui.GoogleMaps;
using System.Net;

namespace BrasaNix.Helpers;

public static class MapHelper
{
    /// <summary>
    /// Downloads the image at the URL into memory. Any exception during the download or decoding
    /// yields null, so callers must handle a missing image.
    /// </summary>
    public static async Task<BitmapDescriptor> GetGroundOverlayImage(string url)
    {
        BitmapDescriptor mapOverlayImage = null;
        try
        {
            using WebClient client = new WebClient();
            byte[] imageBytes = await client.DownloadDataTaskAsync(url);
            if (imageBytes != null)
            {
                mapOverlayImage = BitmapDescriptorFactory.FromStream(new MemoryStream(imageBytes));
            }
            return mapOverlayImage;
        }
        catch (Exception ex)
        {

        }
        return null;
    }

    public static GroundOverlay CreateGroundOverlay(OverlayObject obj, BitmapDescriptor overlayImage, MapLayer selectedLayer, DateTime date)
    {
        var selectedLayerModel = new SelectedLayerModel()
        {
            ActiveLayer = selectedLayer,
            Date = date
        };
        // Latitude padding in degrees for the overlay bounds. It stays zero except on iOS.
        double AddedSouthWestLat = 0;
        double AddedNorthEastLat = 0;
        // On iOS the overlay is stretched 0.020° further south and 0.012° further north than the
        // extent.
        if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
        {
            AddedSouthWestLat = 0.020;
            AddedNorthEastLat = 0.012;
        }
        return new GroundOverlay
        {
            Bounds = new Bounds(
                new Position(obj.Extent.SouthWest.Latitude - AddedSouthWestLat, obj.Extent.SouthWest.Longitude),
                new Position(obj.Extent.NorthEast.Latitude + AddedNorthEastLat, obj.Extent.NorthEast.Longitude)),
            Icon = overlayImage,
            IsClickable = false,
            Transparency = 0.3f,
            Tag = selectedLayerModel
        };
    }

    /// <summary>
    /// Formats with five fixed decimals and a dot separator regardless of the device culture, so
    /// 59.3293 with prefix "lat=" gives "lat=59.32930".
    /// </summary>
    public static string GetPreparedLongLatString(double lat, string prefix)
    {
        return prefix + lat.ToString("#.00000", new System.Globalization.CultureInfo("en-US"));
    }
}
