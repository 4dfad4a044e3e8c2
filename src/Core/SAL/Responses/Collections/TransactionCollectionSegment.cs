/*
 * A page of transactions whose items are read from the "data" key.
 */
using Newtonsoft.Json;
using TorbeZo.Core.SAL.Responses.Account;

namespace TorbeZo.Core.SAL.Responses.Collections
{
    internal class TransactionCollectionSegment : CollectionSegment<TransactionResponse>
    {
        [JsonProperty("data")]
        public override TransactionResponse[] Items { get; set; }
    }
}
