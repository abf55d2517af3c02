/*
 * Holds a title that defaults to a localized resource string.
 */
namespace BrasaNix.Models
{
	public class MyMap
	{
		public string Title { get; set; } = Resources.Translations.AppResources.search_my_map;
	}
}
