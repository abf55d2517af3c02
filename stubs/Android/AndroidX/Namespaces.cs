// Stand-in for the AndroidX libraries (only on a device): Droid/Services imports AndroidX.Core.App and
// uses nothing from it; a namespace only exists in an assembly when a type is declared in it.
namespace AndroidX.Core.App;

static class NamespaceMarker
{
}
