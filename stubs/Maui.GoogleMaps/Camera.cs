// Stand-in for the Maui.GoogleMaps package (not served by any registry here): where the camera looks and
// the updates that move it.
namespace Maui.GoogleMaps;

public class CameraPosition
{
    public CameraPosition(Position target, double zoom)
    {
        Target = target;
        Zoom = zoom;
    }

    public Position Target { get; }

    /// <summary>
    /// Web-map zoom level: at zoom z the world is 256 * 2^z points wide.
    /// </summary>
    public double Zoom { get; }

    /// <summary>
    /// The zoom at which a view 400 points wide shows <paramref name="span"/>'s radius on each side of
    /// its centre.
    /// </summary>
    public static CameraPosition Of(MapSpan span)
    {
        const double EquatorKilometers = 40075;
        var kilometersAcross = 2 * span.Radius.Kilometers;
        var worldKilometersAcross = EquatorKilometers * Math.Cos(span.Center.Latitude * Math.PI / 180);
        var zoom = Math.Log2(worldKilometersAcross * 400 / 256 / kilometersAcross);
        return new CameraPosition(span.Center, zoom);
    }
}

public class CameraUpdate
{
    internal CameraUpdate(MapSpan span, int padding)
    {
        Span = span;
        Padding = padding;
    }

    public MapSpan Span { get; }

    public int Padding { get; }
}

public static class CameraUpdateFactory
{
    public static CameraUpdate NewBounds(Bounds bounds, int padding) => new(MapSpan.FromBounds(bounds), padding);
}
