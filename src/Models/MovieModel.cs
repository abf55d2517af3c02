/*
 * Realm-persisted video entry with a tag, a title, Realm-managed body strings and a YouTube id.
 */
using PropertyChanged;
using Realms;
using System.Collections.Generic;

namespace BrasaNix.Models
{
	public class MovieModel : RealmObject
	{
		[DoNotNotify]
		[Preserve]
		public string ContentTag { get; set; }

		[DoNotNotify]
		[Preserve]
		public string Title { get; set; }

		[Preserve]
		public IList<string> MainBody { get; }

		[DoNotNotify]
		[Preserve]
		public string YouTubeId { get; set; }

		/// <summary>
		/// Joins the title, a period and a space, then the localized resource text; e.g. Title
		/// "Intro" gives "Intro. " followed by that text.
		/// </summary>
		public string AutomationText => Title + ". " + Resources.Translations.AppResources.about_app_tab_external;

		[Preserve]
		public MovieModel()
		{
		}
	}
}
