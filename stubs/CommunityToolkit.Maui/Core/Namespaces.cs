// Stand-in for the CommunityToolkit.Maui package (not served by any registry here): Views/MapPage.xaml.cs
// imports these two namespaces and uses nothing from them; a namespace only exists in an assembly when a
// type is declared in it, so each gets an empty internal one.
namespace CommunityToolkit.Maui.Core.Extensions
{
    static class NamespaceMarker
    {
    }
}

namespace CommunityToolkit.Maui.Core.Primitives
{
    static class NamespaceMarker
    {
    }
}
