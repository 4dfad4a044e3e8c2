/*
 * A saved favorite, made of the wrapped location and the time it was saved.
 */
using Freed.Core.BL.Contracts;
using Newtonsoft.Json;
using System;

namespace TorbeZo.Core.SAL.Responses.Locations
{
    internal class FavoriteLocationResponse : IListItem
    {
        [JsonProperty("refuelingLocation")]
        public required LocationResponse Location { get; set; }

        [JsonProperty("createdAt", NullValueHandling = NullValueHandling.Ignore)]
        public required DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Id and Title read through Location, so the list item shows the location id as text and
        /// the location's title.
        /// </summary>
        public string Id => Location.LocationId.ToString();
        public string Title => Location.Title;
    }
}
