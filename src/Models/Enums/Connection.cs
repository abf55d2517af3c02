/*
 * A two-state connectivity flag. Online is the default value zero.
 */
namespace BrasaNix.Models.Enums
{
    public enum Connection
    {
        Online,

        Offline
    }
}
