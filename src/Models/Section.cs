/*
 * Section holding objects of any type, with a header that is shown unless the constructor argument
 * is false.
 */
namespace BrasaNix.Models
{
    public class Section : BaseSection<object>
    {
        public Section(bool isHeaderVisible = true)
        {
            IsHeaderVisible = isHeaderVisible;
        }
    }
}
