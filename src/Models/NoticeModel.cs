/*
 * Holds a title, date, image and body text, all as strings.
 */
using Realms.Weaving;

namespace BrasaNix.Models
{
	public class NoticeModel
	{
		public string Title { get; set; }

		public string Date { get; set; }

		public string Image { get; set; }

		public string MainBody { get; set; }
	}
}
