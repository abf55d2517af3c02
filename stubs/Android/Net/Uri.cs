// Stand-in for the Android API (Mono.Android, only on a device): an opaque URI made from its parts.
namespace Android.Net;

public class Uri
{
    readonly string text;

    Uri(string text) => this.text = text;

    /// <summary>
    /// scheme:ssp#fragment, with the scheme-specific part and the fragment %-encoded.
    /// </summary>
    public static Uri FromParts(string scheme, string ssp, string fragment)
    {
        var text = scheme + ":" + System.Uri.EscapeDataString(ssp ?? "");
        if (fragment is not null)
            text += "#" + System.Uri.EscapeDataString(fragment);
        return new Uri(text);
    }

    public override string ToString() => text;
}
