/*
 * Base text model holding text, a node type name and a bold flag.
 */
namespace BrasaNix.Models
{
	public class HtmlTextModel
	{
		public HtmlTextModel()
		{
		}

		public bool IsBold { get; set; }

		public string NodeType { get; set; }

		public string Text { get; set; }
	}
}
