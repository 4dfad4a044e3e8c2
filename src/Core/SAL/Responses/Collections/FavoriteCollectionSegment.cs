/*
 * A page of favorite locations whose items arrive under the "data" key.
 */
using Newtonsoft.Json;
using TorbeZo.Core.SAL.Responses.Locations;

namespace TorbeZo.Core.SAL.Responses.Collections
{
    internal class FavoriteCollectionSegment : CollectionSegment<FavoriteLocationResponse>
    {
        [JsonProperty("data")]
        public override FavoriteLocationResponse[] Items { get; set; }
    }
}
