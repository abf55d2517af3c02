/*
 * Text model extended with a title and an untyped data value.
 */
namespace BrasaNix.Models
{
	public class HtmlDlItemModel : HtmlTextModel
	{
		public string Title { get; set; }

		public object Data { get; set; }

		public HtmlDlItemModel()
		{
		}
	}
}
