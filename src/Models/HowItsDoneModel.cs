/*
 * Realm-persisted record with a tag, a title, and getter-only lists of body strings and links
 * whose instances Realm supplies; DoNotNotify switches off change-notification weaving on the two
 * strings.
 */
using PropertyChanged;
using Realms;
using System.Collections.Generic;

namespace BrasaNix.Models
{
	public class HowItsDoneModel : RealmObject
	{
		[DoNotNotify]
		[Preserve]
		public string ContentTag { get; set; }

		[DoNotNotify]
		[Preserve]
		public string Title { get; set; }

		[Preserve]
		public IList<string> MainBody { get; }

		[Preserve]
		public IList<LinkModel> LinkList { get; }

		[Preserve]
		public HowItsDoneModel()
		{
		}
	}
}
