/*
 * Stores one FAQ entry as a Realm object with a tag, a title, a question, answer lines and links.
 * The answers and links are get-only lists, so callers add to them rather than assign them.
 */
using Realms;
using System.Collections.Generic;

namespace BrasaNix.Models
{
    [Preserve(AllMembers = true)]
    public class FAQModel : RealmObject
    {
        [Preserve]
        public string ContentTag { get; set; }

        [Preserve]
        public string Title { get; set; }

        [Preserve]
        public string Question { get; set; }

        [Preserve]
        public IList<string> Answer { get; }

        [Preserve]
        public IList<LinkModel> LinkList { get; }

        [Preserve]
        public FAQModel()
        {
        }
    }
}
