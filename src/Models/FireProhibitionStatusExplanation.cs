/*
 * Holds the title, body and alternative text that explain one fire-prohibition status code.
 */
using BrasaNix.Models.Enums;

namespace BrasaNix.Models
{
    public class FireProhibitionStatusExplanation
    {
        public FireProhibitionStatus StatusCode { get; set; }

        public string Title { get; set; }

        public string Body { get; set; }

        public string AltText { get; set; }
    }
}
