/*
 * A fuel type filter option that doubles as an icon list item and carries a tracking label.
 */
using Freed.Core.BL.Contracts;
using Newtonsoft.Json;
using TorbeZo.Core.BL.Contracts;

namespace TorbeZo.Core.SAL.Responses.Locations
{
    internal class FuelTypeResponse : IIconListItem, IExtraTrackingInfo

    {
        [JsonProperty("key")]
        public required string Key { get; set; }
        [JsonProperty("type")]
        public required string Type { get; set; }
        [JsonProperty("label", NullValueHandling = NullValueHandling.Ignore)]
        public required string Label { get; set; }
        [JsonProperty("fullName", NullValueHandling = NullValueHandling.Ignore)]
        public string? FullName { get; set; }
        /// <summary>
        /// Count stays 0 if its key is null or missing.
        /// </summary>
        [JsonProperty("count", NullValueHandling = NullValueHandling.Ignore)]
        public int Count { get; set; }
        [JsonProperty("iconUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string? IconUrl { get; set; }


        // IListItem
        public string Id => this.Type;
        /// <summary>
        /// The list item shows Label, while its Id comes from Type, not from Key.
        /// </summary>
        public string Title => this.Label;
        /// <summary>
        /// Built from Type through Id, so type "abc" gives "Fuel_abc".
        /// </summary>
        public string TrackingInfo => $"Fuel_{Id}";
    }
}
