/*
 * A search hit pairs a title with an untyped entity; hits are gathered into observable groups
 * labelled by LongName.
 */
using System.Collections.ObjectModel;

namespace BrasaNix.Models
{
    public class FireFactSearchResult
    {
        public string Title { get; set; }
        public object Entity { get; set; }
    }

    public class GroupedFireFactSearchResult : ObservableCollection<FireFactSearchResult>
    {
        public string LongName { get; set; }
    }
}
