/*
 * Builds a place from a reverse-geocoding JSON response. Newtonsoft calls the marked constructor,
 * which reads only the first entry of the results array. From that entry it takes the place id,
 * scans the address components for region, locality, postal town and country names, and reads
 * coordinates from geometry.location. The region name goes through GetTranslatedCounty before it
 * is stored as County.
 */
using BrasaNix.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace BrasaNix.Models
{
	public class GoogleReverseGeocoding : IPlace
	{
		#region Properties IPlace

		public System.DateTimeOffset AddedDate { get; set; } = new System.DateTimeOffset();
		public bool IsStar { get; set; }
		public string Title { get; set; }
		public string County { get; set; }
		public string Country { get; set; }
		public double Lat { get; set; }
		public double Lng { get; set; }
		public string PlaceId { get; set; }
		public string PostalTown { get; set; }
		public string UserDefinedName { get; set; } = "";
		/// <summary>
		/// Adds a comma only when both parts are non-empty; otherwise plain concatenation yields
		/// whichever part is set, e.g. Title "A" and PostalTown "" give "A".
		/// </summary>
		public string TitlePostalTown { get => !string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(PostalTown) ? Title + ", " + PostalTown : Title + PostalTown;  }

		public string AutomationHelpText => $"{Title}, {PostalTown}, {County}";

		#endregion

		#region Constructor

		[JsonConstructor]
		public GoogleReverseGeocoding(JObject plus_code, JArray results)
		{
			// Enumerable.First throws if the results array is empty.
			var results_first = results.First() as JObject;
			PlaceId = (string)results_first.GetValue("place_id");

			var address_components = results_first.GetValue("address_components") as JArray;
			// Starting from empty strings means a component type absent from the response leaves
			// its property empty rather than null.
			var administrativeAreaLevel1 = string.Empty;
			var postalTown = string.Empty;
			var locality = string.Empty;
			var country = string.Empty;

			var addressComponents = address_components.ToObject<List<AddressComponent>>();

			// A later component overwrites an earlier one of the same type, and locality and
			// sublocality share one slot, so whichever comes last wins.
			foreach (var addressComponent in addressComponents)
			{
				if (addressComponent.Types.Contains("administrative_area_level_1"))
					administrativeAreaLevel1 = addressComponent.LongName;

				if (addressComponent.Types.Contains("locality") || addressComponent.Types.Contains("sublocality"))
					locality = addressComponent.LongName;

				if (addressComponent.Types.Contains("postal_town"))
					postalTown = addressComponent.LongName;

				if (addressComponent.Types.Contains("country"))
					country = addressComponent.LongName;
			}

			County = administrativeAreaLevel1.GetTranslatedCounty();
			Title = locality;
			PostalTown = postalTown;
			Country = country;

			var geometry = results_first.GetValue("geometry") as JObject;
			var location = geometry.GetValue("location") as JObject;
			Lat = (double)location.GetValue("lat");
			Lng = (double)location.GetValue("lng");
		}

		#endregion
	}
}
