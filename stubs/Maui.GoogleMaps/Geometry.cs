// Stand-in for the Maui.GoogleMaps package (not served by any registry here): positions, bounds,
// distances and map spans, with the plain spherical arithmetic the map needs.
namespace Maui.GoogleMaps;

public readonly struct Position
{
    /// <summary>
    /// Values are kept as given, without the library's clamping of latitude to ±90 and longitude to
    /// ±180.
    /// </summary>
    public Position(double latitude, double longitude)
    {
        Latitude = latitude;
        Longitude = longitude;
    }

    public double Latitude { get; }

    public double Longitude { get; }

    public override string ToString() => FormattableString.Invariant($"{Latitude},{Longitude}");
}

public class Bounds
{
    public Bounds(Position southwest, Position northeast)
    {
        SouthWest = southwest;
        NorthEast = northeast;
    }

    public Position SouthWest { get; }

    public Position NorthEast { get; }

    public Position Center => new((SouthWest.Latitude + NorthEast.Latitude) / 2, (SouthWest.Longitude + NorthEast.Longitude) / 2);
}

public readonly struct Distance
{
    Distance(double meters) => Meters = meters;

    public double Meters { get; }

    public double Kilometers => Meters / 1000;

    public static Distance FromKilometers(double kilometers) => new(kilometers * 1000);
}

public class MapSpan
{
    // Length of one degree of latitude.
    const double KilometersPerDegree = 111.32;

    /// <summary>
    /// Spans are kept as given, without the library's clamping to at most 90 and 180 degrees.
    /// </summary>
    public MapSpan(Position center, double latitudeDegrees, double longitudeDegrees)
    {
        Center = center;
        LatitudeDegrees = latitudeDegrees;
        LongitudeDegrees = longitudeDegrees;
    }

    public Position Center { get; }

    public double LatitudeDegrees { get; }

    public double LongitudeDegrees { get; }

    /// <summary>
    /// Half the shorter side of the span.
    /// </summary>
    public Distance Radius
    {
        get
        {
            var height = LatitudeDegrees * KilometersPerDegree;
            var width = LongitudeDegrees * KilometersPerDegree * Math.Cos(Center.Latitude * Math.PI / 180);
            return Distance.FromKilometers(Math.Min(height, width) / 2);
        }
    }

    public static MapSpan FromCenterAndRadius(Position center, Distance radius)
    {
        var latitudeDegrees = 2 * radius.Kilometers / KilometersPerDegree;
        var longitudeDegrees = latitudeDegrees / Math.Cos(center.Latitude * Math.PI / 180);
        return new MapSpan(center, latitudeDegrees, longitudeDegrees);
    }

    public static MapSpan FromBounds(Bounds bounds) =>
        new(bounds.Center,
            bounds.NorthEast.Latitude - bounds.SouthWest.Latitude,
            bounds.NorthEast.Longitude - bounds.SouthWest.Longitude);
}
