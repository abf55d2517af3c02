/*
 * Pairs a display title, which raises change notifications, with a SortOrder key string; the
 * constants are the key values a SortOrder may hold.
 */
namespace BrasaNix.Models
{
    public class FavoriteSortOrder : Observable
    {
        public const string Ascending = "ascending";
        public const string Descending = "descending";
        public const string AddedDateAscending = "addeddateascending";
        public const string AddedDateDescending = "addeddatedescending";
        public const string RiskLevel = "risklevel";
        public const string Position = "position";


        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged(nameof(Title)); }
        }

        /// <summary>
        /// Setting this raises no notification, unlike Title.
        /// </summary>
        public string SortOrder { get; set; }
    }
}
