/*
 * Describes one filter entry in the metadata of a location search result, as a key, type and label
 * with an optional full name, count, icon and price text. JSON nulls are ignored, so each string
 * stays null when its value is null or missing.
 */
using Newtonsoft.Json;

namespace TorbeZo.Core.SAL.Responses.CMS
{
    internal class FilterDataResponse
    {
        [JsonProperty("key", NullValueHandling = NullValueHandling.Ignore)]
        public string? Key { get; set; }
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string? Type { get; set; }
        [JsonProperty("label", NullValueHandling = NullValueHandling.Ignore)]
        public string? Label { get; set; }
        [JsonProperty("fullName", NullValueHandling = NullValueHandling.Ignore)]
        public string? FullName { get; set; }
        /// <summary>
        /// Count stays 0 when the key is null or missing, since the setter is skipped.
        /// </summary>
        [JsonProperty("count", NullValueHandling = NullValueHandling.Ignore)]
        public int Count { get; set; }
        [JsonProperty("iconUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string? IconUrl { get; set; }
        [JsonProperty("priceString", NullValueHandling = NullValueHandling.Ignore)]
        public string? PriceString { get; set; }
    }
}
