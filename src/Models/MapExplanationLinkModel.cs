/*
 * Titled link that carries a route value and an FAQ item.
 */
namespace BrasaNix.Models
{
	public class MapExplanationLinkModel
	{
		public string Title { get; set; }

		public Route Route { get; set; }

		public FAQModel FAQItem { get; set; }
	}
}
