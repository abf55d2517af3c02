/*
 * Carries a risk reading deserialized by Json.NET, where each property maps one camelCase JSON key
 * and the dates stay as unparsed strings.
 */
using Newtonsoft.Json;

namespace BrasaNix.Models
{
    public class CurrentRisk
    {
        [JsonProperty("date")]
        public string Date { get; set; }

        [JsonProperty("issuedDate")]
        public string IssuedDate { get; set; }

        /// <summary>
        /// The property is named with upper-case FWI, but the attribute still binds it to the JSON
        /// key fwiIndex.
        /// </summary>
        [JsonProperty("fwiIndex")]
        public int FWIIndex { get; set; }

        [JsonProperty("combustibleIndex")]
        public int CombustibleIndex { get; set; }

        [JsonProperty("grassIndex")]
        public int GrassIndex { get; set; }

        [JsonProperty("riskIndex")]
        public int RiskIndex { get; set; }

        [JsonProperty("riskMessage")]
        public string RiskMessage { get; set; }

        [JsonProperty("woodMessage")]
        public string WoodMessage { get; set; }
    }
}
