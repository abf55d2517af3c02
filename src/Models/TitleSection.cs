/*
 * Section of type T whose title is required by the constructor.
 */
namespace BrasaNix.Models
{
    public class TitleSection<T> : BaseSection<T>
    {

        public string Title { get; set; }
        public TitleSection(string title)
        {
            Title = title;
        }
    }
}
