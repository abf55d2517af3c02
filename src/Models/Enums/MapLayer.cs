/*
 * Map overlay choices. None is declared last, so a default zero means Risk, not None.
 */
namespace BrasaNix.Models.Enums
{
    public enum MapLayer
    {
        Risk,
        ForestFireSpreadRisk,
        ForestFireSpreadDailyRisk,
        ForestFireFuelRisk,
        GrassRisk,
        None
    }
}
