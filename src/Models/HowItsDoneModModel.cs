/*
 * Plain holder for a content tag, two titles, body strings and a list of link models.
 */
using System.Collections.Generic;

namespace BrasaNix.Models
{
	public class HowItsDoneModModel
	{
		public string ContentTag { get; set; }

		public string Title { get; set; }
		
		public string TitleTwo { get; set; }

		public IList<string> MainBody { get; set; }

		public IList<LinkModel> LinkList { get; set; }
	}
}
