/*
 * A language entry with a numeric id, name and ISO code; Id stays 0 and the strings stay null when
 * JSON sends null.
 */
using Newtonsoft.Json;

namespace TorbeZo.Core.SAL.Responses.CMS
{
    internal class LanguageResponse
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
        [JsonProperty("language", NullValueHandling = NullValueHandling.Ignore)]
        public string? Language { get; set; }
        [JsonProperty("isoCode", NullValueHandling = NullValueHandling.Ignore)]
        public string? IsoCode { get; set; }
    }
}
