/*
 * Fire-prohibition states are numbered explicitly from 1. A default zero therefore matches no
 * named member.
 */
namespace BrasaNix.Models.Enums
{
    public enum FireProhibitionStatus
    {
        FireProhibition = 1,
        NoFireProhibition = 2,
        StrictFireProhibition = 3,
        OtherFireProhibition = 4,
        NotSpecified = 5
    }
}
