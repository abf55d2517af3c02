/*
 * Maps one risk forecast from JSON and derives display and screen-reader text from it. The date
 * helpers read Date, so it must be in their invariant yyyy-MM-ddTHH:mm:ss form. ShortDate and
 * ShortDateText instead parse it with the current culture. The short message properties need their
 * message to be non-null.
 */
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;
using System;
using Newtonsoft.Json;

namespace BrasaNix.Models
{
    public class RiskForecastModel
    {

        [JsonProperty("date")]
        public string Date { get; set; }
        [JsonProperty("issuedDate")]
        public string IssuedDate { get; set; }
        [JsonProperty("fwiIndex")]
        public int FWIIndex { get; set; }
        [JsonProperty("fwiMessage")]
        public string FWIMessage { get; set; }

        [JsonProperty("combustibleIndex")]
        public int CombustibleIndex { get; set; }
        [JsonProperty("combustibleMessage")]
        public string CombustibleMessage { get; set; }
        [JsonProperty("grassIndex")]
        public int GrassIndex { get; set; }
        [JsonProperty("grassMessage")]
        public string GrassMessage { get; set; }
        [JsonProperty("riskIndex")]
        public int RiskIndex { get; set; }
        [JsonProperty("riskMessage")]
        public string RiskMessage { get; set; }
        [JsonProperty("woodMessage")]
        public string WoodMessage { get; set; }
        [JsonProperty("forecastTypeName")]
        public string ForecastType { get; set; }

        /// <summary>
        /// These four flags have no JsonProperty attribute and are set by the code that builds the
        /// list.
        /// </summary>
        public bool IsLastItem { get; set; }

        public bool ShowHourly { get; set; }
        public bool ShowPeriod { get; set; }
        public bool ShowCurrent { get; set; }
        /// <summary>
        /// Parses the date with the current culture and formats it as that culture's short date.
        /// </summary>
        public string ShortDate => DateTime.Parse(Date).ToShortDateString();
        public string ShortDateText
        {
            get
            {
                var date = DateTime.Parse(Date);
                // Decides "today" by comparing short-date strings with the local clock. Both
                // branches end with ", ".
                var isToday = date.ToShortDateString() == DateTime.Now.ToShortDateString();
                if (!isToday)
                    return date.ToShortDateString() + ", ";
                return AppResources.overview_today + ", ";
            }
        }

        /// <summary>
        /// Joins the two messages with one space. A null message leaves an empty part.
        /// </summary>
        public string AdditionalTextMessage => FWIMessage + " " + CombustibleMessage;
        public string ShortWoodMessage{
            get
            {
                // Keeps text up to and including the first period, so "Dry. Windy later." becomes
                // "Dry.". Text with no period is returned whole.
                if (this.WoodMessage.Contains('.')) {
                    return this.WoodMessage.Substring(0,this.WoodMessage.IndexOf('.')+1);
                }
                return this.WoodMessage;
            }
        }
        public string ShortGrassMessage{
            get
            {
                // Uses the same first-sentence rule as ShortWoodMessage, applied to GrassMessage.
                if (this.GrassMessage.Contains('.')) {
                    return this.GrassMessage.Substring(0,this.GrassMessage.IndexOf('.')+1);
                }
                return this.GrassMessage;
            }
        }


        public string AutomationHelpText
        {
            get
            {
                // Matching is exact and case-sensitive. Only "Hourly" and "Daily" build text, and
                // any other type, including null, yields "error".
                switch (ForecastType)
                {
                    case "Hourly":
                        return $"{AppResources.hourly_forecast} {DateHelper.GetHourlyForecastDateString(Date)}, {AppResources.forecast_title} {RiskIndex}, {RiskLevelTextHelper.GetRiskText(RiskIndex)}";

                    case "Daily":
                        return $"{AppResources.daily_forecast} {DateHelper.GetDailyForecastDateString(Date)}, {AppResources.forecast_title} {RiskIndex}, {RiskLevelTextHelper.GetRiskText(RiskIndex)}";
                    default:
                        return "error";
                }
            }
        }
    }
}
