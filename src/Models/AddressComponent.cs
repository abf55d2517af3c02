/*
 * Holds one address part read from JSON, with Json.NET attributes mapping the snake_case keys
 * long_name, short_name and types onto properties.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace BrasaNix.Models
{
    public class AddressComponent
    {
        [JsonProperty("long_name")]
        public string LongName { get; set; }

        [JsonProperty("short_name")]
        public string ShortName { get; set; }

        [JsonProperty("types")]
        public List<string> Types { get; set; }
    }
}
