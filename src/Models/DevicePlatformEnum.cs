/*
 * The two device platforms. iOS has the default value zero.
 */
namespace BrasaNix.Models
{
    public enum DevicePlatformEnum
    {
        iOS,
        Android
    }
}
