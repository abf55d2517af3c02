/*
 * Maps one forecast period from JSON and builds the screen-reader text for it. Forecast must be
 * set before either help text is read.
 */
using Newtonsoft.Json;
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;

namespace BrasaNix.Models
{
    public class PeriodForecastModel
    {

        [JsonProperty("periodStartDate")]
        public string StartDate { get; set; }
        [JsonProperty("periodEndDate")]
        public string EndDate { get; set; }
        [JsonProperty("forecast")]
        public RiskForecastModel Forecast { get; set; }

        /// <summary>
        /// Turns "09-15" into "09 to 15", using the translated "to", then adds the risk index and
        /// its level text.
        /// </summary>
        public string AutomationHelpText => $"{DateHelper.GetStringForDatePeriod(this).Replace("-", " " + AppResources.to + " ")}, " +
            $"{AppResources.risk_title} {Forecast.RiskIndex}, {RiskLevelTextHelper.GetRiskText(Forecast.RiskIndex)}.";

        /// <summary>
        /// Starts with the left column title and a comma with no following space.
        /// </summary>
        public string AutomationPeriodHelpText => $"{AppResources.overview_period_list_left_title}," +
            $"{DateHelper.GetStringForDatePeriod(this).Replace("-", " " + AppResources.to + " ")}" +
            $" {AppResources.risk_title} {Forecast.RiskIndex}, {RiskLevelTextHelper.GetRiskText(Forecast.RiskIndex)}";

    }
}
