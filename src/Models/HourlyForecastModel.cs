/*
 * Maps a JSON object with a date string and a list of risk forecasts.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaNix.Models
{
	public class HourlyForecastModel
	{
		[JsonProperty("date")]
		public string Date { get; set; }

		[JsonProperty("forecast")]
		public List<RiskForecastModel> Forecast { get; set; }

	}
}
