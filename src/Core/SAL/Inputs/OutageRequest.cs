/*
 * Body for reporting an outage at a location, with PascalCase JSON names. The location name is
 * kept on the object but not sent.
 */
using Newtonsoft.Json;

namespace TorbeZo.Core.SAL.Inputs;

#nullable disable
internal class OutageRequest
{
    [JsonProperty("OutageType")]
    public string OutageType { get; set; }

    [JsonProperty("LocationId")]
    public string LocationId { get; set; }

    [JsonProperty("Comment")]
    public string Comment { get; set; }

    [JsonProperty("ContactMeAboutTheOutage")]
    public bool ContactMeAboutTheOutage { get; set; }

    [JsonProperty("Images")]
    public string[] Images { get; set; }

    [JsonIgnore]
    public string LocationName { get; set; }
}
