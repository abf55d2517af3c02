/*
 * Deserialization targets for a map overlay payload: a list of entries, each with a date, an issue
 * date, a geographic extent given by its north-east and south-west corners, and image URLs for
 * several map layers.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaNix.Models
{
	public class MapOverlayObject
	{
		[JsonProperty("overviewMaps")]
		public List<OverlayObject> OverviewMaps { get; set; }
	}

	public class OverlayObject
	{
		[JsonProperty("date")]
		public string Date { get; set; }

		[JsonProperty("extent")]
		public Extent Extent { get; set; }
		
		[JsonProperty("fwiUrl")]
		public string FWIMapURl { get; set; }
		
		[JsonProperty("fwiDayUrl")]
		public string FWIDayMapURl { get; set; }
				
		[JsonProperty("grassUrl")]
		public string GRASMapUrl { get; set; }
		
		/// <summary>
		/// The JSON key differs from the property name, so the property can be renamed as long as
		/// the attribute string stays the same.
		/// </summary>
		[JsonProperty("combustibleUrl")]
		public string HBVMapUrl { get; set; }
		
		[JsonProperty("combinedriskUrl")]
		public string CombinedRiskUrl { get; set; }
		
		[JsonProperty("issued")]
		public string IssuedDate { get; set; }
	}

	public class Extent
	{
		[JsonProperty("northEast")]
		public Coordinates NorthEast { get; set; }

		[JsonProperty("southWest")]
		public Coordinates SouthWest { get; set; }
	}

	public class Coordinates
	{
		[JsonProperty("latitude")]
		public double Latitude { get; set; }

		[JsonProperty("longitude")]
		public double Longitude { get; set; }
	}
}
