/*
 * Kinds of fact content. The implicit values run from 0 (FAQ) to 5 (Phone).
 */
namespace BrasaNix.Models.Enums
{
    public enum FactsType
    {
        FAQ,
        DidYouKnow,
        Movies,
        HowItsDone,
        IfItsFire,
        Phone
    }
}
