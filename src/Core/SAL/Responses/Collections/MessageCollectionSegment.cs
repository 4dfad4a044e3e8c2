/*
 * A page of messages whose items are read from the "data" key.
 */
using Newtonsoft.Json;
using TorbeZo.Core.SAL.Responses.Account;

namespace TorbeZo.Core.SAL.Responses.Collections
{
    internal class MessageCollectionSegment : CollectionSegment<MessageResponse>
    {
        [JsonProperty("data")]
        public override MessageResponse[] Items { get; set; }
    }
}
