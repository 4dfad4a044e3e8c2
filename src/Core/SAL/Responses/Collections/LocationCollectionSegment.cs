/*
 * A page of refueling locations read from "refuelingLocations", with the filter metadata from
 * "metaData" kept beside the items.
 */
using Newtonsoft.Json;
using TorbeZo.Core.SAL.Responses.CMS;
using TorbeZo.Core.SAL.Responses.Locations;

namespace TorbeZo.Core.SAL.Responses.Collections
{
    internal class LocationCollectionSegment : CollectionSegment<LocationResponse>
    {
        [JsonProperty("refuelingLocations")]
        public override LocationResponse[] Items { get; set; }

        [JsonProperty("metaData")]
        public FilterDataResponse[] FilterData { get; set; }
    }
}
