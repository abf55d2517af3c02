// Stand-in for the app's web API: the risk map overlays (RiskOverviewMaps) and their images, small
// one-colour PNGs made here, coloured by the highest figure of the layer in the country that day.
using System.Globalization;
using System.IO.Compression;

namespace BrasaNix.Api;

public static class Overlay
{
    /// <summary>Layer name in the image address -> the figure it shows.</summary>
    public static readonly Dictionary<string, Func<Figures, int>> Layers = new()
    {
        ["combinedrisk"] = f => f.Risk,
        ["fwi"] = f => f.Fwi,
        ["fwiday"] = f => f.Fwi,
        ["combustible"] = f => f.Combustible,
        ["grass"] = f => f.Grass,
    };

    /// <summary>The app's own risk colours (Constants.Colors), from level 0 up to 6.</summary>
    static readonly string[] colors = { "#cacac5", "#29abe2", "#41b496", "#ffcd46", "#eb6928", "#cc0000", "#8b272d" };

    public static object Maps(string baseUrl)
    {
        var issued = Forecasts.Format(Forecasts.Issued);
        return new
        {
            overviewMaps = Enumerable.Range(0, Data.Days).Select(i =>
            {
                var day = DateTime.Today.AddDays(i).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                string url(string layer) => $"{baseUrl}/v2/RiskOverviewMaps/images/{layer}/{day}.png";
                return new
                {
                    date = day + "T00:00:00",
                    extent = new
                    {
                        northEast = new { latitude = 69.10, longitude = 24.20 },
                        southWest = new { latitude = 55.30, longitude = 10.90 }
                    },
                    fwiUrl = url("fwi"),
                    fwiDayUrl = url("fwiday"),
                    grassUrl = url("grass"),
                    combustibleUrl = url("combustible"),
                    combinedriskUrl = url("combinedrisk"),
                    issued
                };
            }).ToList()
        };
    }

    /// <summary>The image of a layer on a day (yyyy-MM-dd); null when there is none.</summary>
    public static byte[] Image(string layer, string day)
    {
        if (!Layers.TryGetValue(layer, out var figure) ||
            !DateTime.TryParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            return null;
        var offset = (date - DateTime.Today).Days;
        if (offset < 0 || offset >= Data.Days)
            return null;

        var hex = colors[Math.Clamp(Forecasts.CountryMax(offset, figure), 0, 6)];
        var rgb = Enumerable.Range(0, 3).Select(i => Convert.ToByte(hex.Substring(1 + 2 * i, 2), 16)).ToArray();
        return Png(16, 16, rgb[0], rgb[1], rgb[2], 160);
    }

    /// <summary>A one-colour RGBA PNG.</summary>
    static byte[] Png(int width, int height, byte r, byte g, byte b, byte a)
    {
        var raw = new MemoryStream();
        for (int y = 0; y < height; y++)
        {
            raw.WriteByte(0); // filter: none
            for (int x = 0; x < width; x++)
                raw.Write(new[] { r, g, b, a });
        }
        var packed = new MemoryStream();
        using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            z.Write(raw.ToArray());

        var png = new MemoryStream();
        png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
        var header = new byte[13];
        BigEndian(header, 0, width);
        BigEndian(header, 4, height);
        header[8] = 8; // bits per channel
        header[9] = 6; // RGBA
        Chunk(png, "IHDR", header);
        Chunk(png, "IDAT", packed.ToArray());
        Chunk(png, "IEND", Array.Empty<byte>());
        return png.ToArray();
    }

    static void Chunk(Stream s, string type, byte[] data)
    {
        var length = new byte[4];
        BigEndian(length, 0, data.Length);
        s.Write(length);
        var typed = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
        s.Write(typed);
        var crc = new byte[4];
        BigEndian(crc, 0, (int)Crc32(typed));
        s.Write(crc);
    }

    static void BigEndian(byte[] buffer, int at, int value)
    {
        buffer[at] = (byte)(value >> 24);
        buffer[at + 1] = (byte)(value >> 16);
        buffer[at + 2] = (byte)(value >> 8);
        buffer[at + 3] = (byte)value;
    }

    static uint Crc32(byte[] data)
    {
        uint crc = 0xFFFFFFFF;
        foreach (var d in data)
        {
            crc ^= d;
            for (int k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
        }
        return ~crc;
    }
}
