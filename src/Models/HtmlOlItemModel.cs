/*
 * Text model extended with a number label held as a string.
 */
namespace BrasaNix.Models
{
	public class HtmlOlItemModel : HtmlTextModel
	{
		public string Number { get; set; }

		public HtmlOlItemModel()
		{
		}
	}
}
