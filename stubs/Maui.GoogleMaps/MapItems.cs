// Stand-in for the Maui.GoogleMaps package (not served by any registry here): pins, ground overlays and
// their images. Nothing is drawn; each keeps what it is given.
namespace Maui.GoogleMaps;

public enum MapType
{
    Street,
    Hybrid
}

public enum PinType
{
    Generic,
    SavedPin
}

public class BitmapDescriptor
{
    /// <summary>
    /// The image, when made from a stream.
    /// </summary>
    public Stream Stream { get; init; }

    /// <summary>
    /// Makes the view drawn as the image, when made from a view.
    /// </summary>
    public Func<View> ViewFactory { get; init; }
}

public static class BitmapDescriptorFactory
{
    public static BitmapDescriptor FromStream(Stream stream) => new() { Stream = stream };

    public static BitmapDescriptor FromView(Func<View> createView) => new() { ViewFactory = createView };
}

public class Pin
{
    public string Label { get; set; }

    public string Address { get; set; }

    public BitmapDescriptor Icon { get; set; }

    public PinType Type { get; set; }

    public Position Position { get; set; }

    public object Tag { get; set; }
}

public class GroundOverlay
{
    public Bounds Bounds { get; set; }

    public BitmapDescriptor Icon { get; set; }

    public bool IsClickable { get; set; }

    public float Transparency { get; set; }

    public object Tag { get; set; }
}

public class UiSettings
{
    public bool ZoomControlsEnabled { get; set; } = true;
}

public class MapClickedEventArgs : EventArgs
{
    public MapClickedEventArgs(Position point) => Point = point;

    public Position Point { get; }
}

public class InfoWindowClickedEventArgs : EventArgs
{
    public InfoWindowClickedEventArgs(Pin pin) => Pin = pin;

    public Pin Pin { get; }
}

public class CameraIdledEventArgs : EventArgs
{
    public CameraIdledEventArgs(CameraPosition position) => Position = position;

    public CameraPosition Position { get; }
}
