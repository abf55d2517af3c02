/*
 * Realm-persisted link with display text and a target string; change-notification weaving is off
 * for both.
 */
using PropertyChanged;
using Realms;

namespace BrasaNix.Models
{
	public class LinkModel : RealmObject
	{
		[DoNotNotify]
		[Preserve]
		public string Text { get; set; }

		[DoNotNotify]
		[Preserve]
		public string Href { get; set; }

		[Preserve]
		public LinkModel()
		{
		}
	}
}
