using System.Collections.Generic;

using Realms;


using Newtonsoft.Json;

namespace BrasaNix.Models
{
    public class ActivityExplanationItemModel : RealmObject
    {
        /// <summary>
        /// PropertyChanged.DoNotNotify was added because of some eror in memory
        /// by using this property, no need for OnPropertyChange
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string ContentTag { get; set; }

        /// <summary>
        /// PropertyChanged.DoNotNotify was added because of some eror in memory
        /// by using this property, no need for OnPropertyChange
        /// </summary>
        [PropertyChanged.DoNotNotify]
        [Preserve]
        public string Title { get; set; }

        /// <summary>
        /// Realm requires list properties to be getter-only; the managed lists are filled with Add
        /// or Clear, never by assigning a new list.
        /// </summary>
        [Preserve]
        public IList<string> MainBody { get; }

        [Preserve]
        public IList<LinkModel> LinkList { get; }
    }

    /// <summary>
    /// Plain unmanaged counterpart with settable lists and an extra TitleTwo, so it can be filled
    /// by deserialization or assignment.
    /// </summary>
    public class ActivityExplanationModModel
    {
        public string ContentTag { get; set; }

        public string Title { get; set; }

        public string TitleTwo { get; set; }

        public IList<string> MainBody { get; set; }

        public IList<LinkModel> LinkList { get; set; }
    }
}
