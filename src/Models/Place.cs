/*
 * Place returned by a JSON search whose short title is taken from the description.
 */
using Newtonsoft.Json;

namespace BrasaNix.Models
{
    public class Place
    {
        public string PlaceId { get; set; }
        public string Title { get; set; }

        [JsonConstructor]
        public Place(string description, string place_id)
        {
            PlaceId = place_id;
            // Keeps only the text before the first comma, so "A, B, C" becomes "A". Text with no
            // comma stays whole.
            Title = description.Split(',')[0];
        }
    }
}
