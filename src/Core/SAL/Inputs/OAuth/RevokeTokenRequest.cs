/*
 * Body for revoking a refresh token; both members must be set when it is created.
 */
using Newtonsoft.Json;

namespace TorbeZo.Core.SAL.Inputs.OAuth;

internal class RevokeTokenRequest
{
    [JsonProperty("refresh_token")]
    public required string RefreshToken { get; set; }

    [JsonProperty("device")]
    public required string Device { get; set; }
}
