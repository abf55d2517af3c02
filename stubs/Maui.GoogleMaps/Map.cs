// Stand-in for the Maui.GoogleMaps package (not served by any registry here): a map view with no
// rendering. It keeps its pins, overlays and camera; moving the camera raises CameraIdled at once, and the
// phone stand-in reports taps through SendMapClicked and SendInfoWindowClicked.
using System.Collections.ObjectModel;

namespace Maui.GoogleMaps;

public class Map : View
{
    CameraUpdate initialCameraUpdate;

    public MapType MapType { get; set; }

    public bool MyLocationEnabled { get; set; }

    public UiSettings UiSettings { get; } = new();

    public ObservableCollection<Pin> Pins { get; } = new();

    public ObservableCollection<GroundOverlay> GroundOverlays { get; } = new();

    public Pin SelectedPin { get; set; }

    public CameraPosition CameraPosition { get; private set; } = new(new Position(0, 0), 0);

    /// <summary>
    /// The span last moved to.
    /// </summary>
    public MapSpan Region { get; private set; }

    public MapSpan VisibleRegion { get; private set; }

    /// <summary>
    /// Where the camera starts. A real map applies it when it is first laid out; this one has no
    /// layout, so it applies it when set (before any handler is attached, so no event).
    /// </summary>
    public CameraUpdate InitialCameraUpdate
    {
        get => initialCameraUpdate;
        set
        {
            initialCameraUpdate = value;
            if (value is not null)
                Show(value.Span);
        }
    }

    public event EventHandler<MapClickedEventArgs> MapClicked;

    public event EventHandler<InfoWindowClickedEventArgs> InfoWindowClicked;

    public event EventHandler<CameraIdledEventArgs> CameraIdled;

    public void MoveToRegion(MapSpan mapSpan, bool animate = true)
    {
        Show(mapSpan);
        CameraIdled?.Invoke(this, new CameraIdledEventArgs(CameraPosition));
    }

    /// <summary>
    /// A tap on the map at <paramref name="point"/>.
    /// </summary>
    public void SendMapClicked(Position point) => MapClicked?.Invoke(this, new MapClickedEventArgs(point));

    /// <summary>
    /// A tap on the info window of <paramref name="pin"/>; its pin is the selected one.
    /// </summary>
    public void SendInfoWindowClicked(Pin pin)
    {
        SelectedPin = pin;
        InfoWindowClicked?.Invoke(this, new InfoWindowClickedEventArgs(pin));
    }

    void Show(MapSpan span)
    {
        Region = span;
        VisibleRegion = span;
        CameraPosition = CameraPosition.Of(span);
    }
}
