/*
 * Static handoff slots for models. Code assigns a public static field, and later code in the
 * process reads it. There is no locking and no reset. A value stays until it is overwritten, and
 * every field starts out null, so readers must handle a slot that was never set.
 */
namespace BrasaNix.Helpers
{
    using Microsoft.Maui.Devices.Sensors;

    using BrasaNix.Models;
    using BrasaNix.Models.Enums;
    using BrasaNix.ViewModels;

    using Location = Microsoft.Maui.Devices.Sensors.Location;

    public static class ModelLocator
    {
        #region Fields
        public static ActivityExplanationItemModel ActivityExplanation;
        public static ActivityExplanationModModel ActivityExplanationMod;
        public static FAQModel FAQModel;
        public static MapExplanationLinkModel MapExplanationLinkModel;
        public static AboutPageModel AboutModel;
        public static SettingsPageModel SettingsModel;
        public static FWIDayExplanationPageModel FWIDayExplanationPageModel;
        public static WeighedTogetherExplanationPageModel WeighedTogetherExplanationPageModel;
        public static ContactPageModel ContactModel;
        public static DidYouKnowModel DidYouKnowModel;
        public static HowItsDoneModel HowItsDoneModel;
        public static HowItsDoneModModel HowItsDoneModModel;
        public static NoticeModel NoticeModel;
        /// <summary>
        /// The four IPlace fields are separate slots. Setting one leaves the other three unchanged.
        /// </summary>
        public static IPlace FireProhibitionModel;
        public static IPlace OverviewForecastPlaceModel;
        public static IPlace OverviewHourlyForecastPlaceModel;
        public static IPlace SelectedPlaceModel;
        public static PeriodForecastModel OverviewForecastRiskModel;
        /// <summary>
        /// Location is MAUI's sensor Location through the alias above, not a model type.
        /// </summary>
        public static Location MapForecastLocation;
        public static MovieModel MovieModel;
        /// <summary>
        /// Holds a RiskForecastModel, not a page model, despite the field name.
        /// </summary>
        public static RiskForecastModel ForecastExplanationPopupPageModel;
        #endregion Fields
    }
}
