/*
 * An empty, internal marker attribute; it declares no usage limits or members.
 */
namespace PropertyChanged
{
    internal sealed class DoNotNotifyAttribute : System.Attribute
    {
    }
}
