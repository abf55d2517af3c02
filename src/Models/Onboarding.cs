/*
 * Page content with a title, text, an image and alt text that defaults to empty.
 */
namespace BrasaNix.Models
{
	public class Onboarding
	{
		public string Title { get; set; }

		public string Text { get; set; }

		public string Image { get; set; }

		public string AltText { get; set; } = string.Empty;
	}
}
