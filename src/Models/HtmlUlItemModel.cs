/*
 * Text model subtype that adds no members and differs only by type.
 */
namespace BrasaNix.Models
{
	public class HtmlUlItemModel : HtmlTextModel
	{
		public HtmlUlItemModel()
		{
		}
	}
}
