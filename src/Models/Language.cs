/*
 * Supported app languages. The default value zero is Swedish.
 */
namespace BrasaNix.Models
{
    public enum Language
    {
        // Swedish
        Sv,
        // English
        En
    }
}
