/*
 * Common shape of a place, with default-implemented display helpers for implementers that do not
 * supply their own.
 */
namespace BrasaNix.Models
{
	public interface IPlace
	{
		public System.DateTimeOffset AddedDate { get; set; }

		public string UserDefinedName { get; set; }
		public string Title { get; set; }
		public string County { get; set; }
		public string Country { get; set; }
		public double Lat { get; set; }
		public double Lng { get; set; }
		public string PlaceId { get; set; }
		public string PostalTown { get; set; }

		public string TitlePostalTown => !string.IsNullOrEmpty(Title) && !string.IsNullOrEmpty(PostalTown) ? Title + ", " + PostalTown : Title + PostalTown;
		/// <summary>
		/// Commas are replaced so that cultures writing decimals with a comma still give a dot,
		/// e.g. 59,33 becomes 59.33.
		/// </summary>
		public string LatitudeString => Lat.ToString().Replace(",", ".");
		public string LongitudeString => Lng.ToString().Replace(",", ".");
		public string AutomationHelpText { get; }
	}
}
