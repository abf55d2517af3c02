using System.Collections.Generic;

using Realms;


using Newtonsoft.Json;

namespace BrasaNix.Models
{
    public class DidYouKnowModel : RealmObject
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
        /// Getter-only for the same Realm list rule as ActivityExplanationItemModel; fill it with
        /// Add.
        /// </summary>
        [Preserve]
        public IList<string> MainBody { get; }

        [Preserve]
        public IList<LinkModel> LinkList { get; }
    }
}
