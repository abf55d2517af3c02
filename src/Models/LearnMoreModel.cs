/*
 * Entry with a tag, a title, a route string and a last-entry flag, false by default.
 */
namespace BrasaNix.Models
{
	public class LearnMoreModel
	{
		public string ContentTag { get; set; }

		public string Title { get; set; }

		public string Route { get; set; }

		public bool IsLastObject { get; set; } = false;
	}
}
