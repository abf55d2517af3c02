/*
 * Creates session tokens of 32 hex digits from a new random GUID.
 */
namespace BrasaNix.Helpers;

public static class TokenHelper
{
    public static string GenerateNewSessionToken()
    {
        return Guid.NewGuid().ToString("N");
    }
}
