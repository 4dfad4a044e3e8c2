/*
 * A fuel outage notice with an id and a message; Id stays 0 when JSON sends null.
 */
using Newtonsoft.Json;

namespace TorbeZo.Core.SAL.Responses.Locations
{
    internal class FuelOutageResponses
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public int Id { get; set; }
        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string? Message { get; set; }
    }
}
