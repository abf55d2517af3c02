/*
 * What a description list holds. None, value zero, is the default.
 */
namespace BrasaNix.Models.Enums
{
    using BrasaNix.ViewModels;

    public enum DescriptionListDataType
    {
        None,
        RiskIndex
    }
}
