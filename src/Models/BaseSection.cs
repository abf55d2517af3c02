using System.Collections.ObjectModel;

namespace BrasaNix.Models
{
    /// <summary>
    /// A group of items for grouped lists, with a header that can be hidden.
    /// </summary>
    public class BaseSection<T> : ObservableCollection<T>
    {
        public bool IsHeaderVisible { get; set; } = true;
    }
}
