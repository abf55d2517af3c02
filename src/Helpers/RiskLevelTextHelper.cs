/*
 * Maps integer index values to localized labels and image names for the risk legends. Values 0–6
 * run from no risk up to extreme for the general and forest scales, which are identical. The fuel
 * scale runs from very wet to extremely dry. The grass scale uses 1 and 2 for non-risk states, and
 * its image-name method follows the same numbering. Any value outside a scale returns the literal
 * "Error".
 */
using BrasaNix.Resources.Translations;
using Firebase.Messaging;

namespace BrasaNix.Helpers;

public static class RiskLevelTextHelper
{
    /// <summary>
    /// 0 means no risk and each step up is a higher level, so 3 gives the normal-risk text.
    /// </summary>
    public static string GetRiskText(int val)
    {
        switch (val)
        {
            case 0:
                return AppResources.no_risk;
            case 1:
                return AppResources.very_small_risk;
            case 2:
                return AppResources.small_risk;
            case 3:
                return AppResources.normal_risk;
            case 4:
                return AppResources.big_risk;
            case 5:
                return AppResources.very_big_risk;
            case 6:
                return AppResources.extremely_big_risk;
            default:
                return "Error";
        }
    }

    /// <summary>
    /// Uses the same mapping as GetRiskText.
    /// </summary>
    public static string GetRiskTextForest(int val)
    {
        switch (val)
        {
            case 0:
                return AppResources.no_risk;
            case 1:
                return AppResources.very_small_risk;
            case 2:
                return AppResources.small_risk;
            case 3:
                return AppResources.normal_risk;
            case 4:
                return AppResources.big_risk;
            case 5:
                return AppResources.very_big_risk;
            case 6:
                return AppResources.extremely_big_risk;
            default:
                return "Error";
        }
    }

    /// <summary>
    /// Index 6 is extremely dry and 1 is very wet, while 0 reuses the no-risk text.
    /// </summary>
    public static string GetRiskTextFuel(int val)
    {
        switch (val)
        {
            case 6:
                return AppResources.extremely_dry;
            case 5:
                return AppResources.very_dry;
            case 4:
                return AppResources.dry;
            case 3:
                return AppResources.moderately_wet;
            case 2:
                return AppResources.wet;
            case 1:
                return AppResources.very_wet;
            case 0:
                return AppResources.no_risk;
            default:
                return "Error";
        }
    }

    /// <summary>
    /// The grass scale has no 0. Index 1 means no data or outside the season, 2 means snow-covered
    /// ground, and 3–6 rise from small to very big risk.
    /// </summary>
    public static string GetRiskTextGrass(int val)
    {
        switch (val)
        {
            case 6:
                return AppResources.very_big_risk;
            case 5:
                return AppResources.big_risk;
            case 4:
                return AppResources.normal_risk;
            case 3:
                return AppResources.small_risk;
            case 2:
                return AppResources.snow_covered_ground;
            case 1:
                return AppResources.grass_fire_end_no_data;
            default:
                return "Error";
        }
    }

    /// <summary>
    /// Gives the legend image name for each grass index, using the same numbering as
    /// GetRiskTextGrass.
    /// </summary>
    public static string GetRiskTextGrassImg(int val)
    {
        switch (val)
        {
            case 6:
                return "leg_big";
            case 5:
                return "leg_mod";
            case 4:
                return "leg_small";
            case 3:
                return "leg_grass";
            case 2:
                return "leg_snow";
            case 1:
                return "leg_noseason";
            default:
                return "Error";
        }
    }
}
