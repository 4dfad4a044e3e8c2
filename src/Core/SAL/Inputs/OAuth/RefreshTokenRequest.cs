/*
 * Body for the refresh_token grant. The required members force callers to set the token and device
 * in the initializer, and the language is read when the body is serialized.
 */
using Newtonsoft.Json;
using TorbeZo.Core.Attributes;

namespace TorbeZo.Core.SAL.Inputs.OAuth;

internal class RefreshTokenRequest
{
    public RefreshTokenRequest() => GrantType = "refresh_token";

    [JsonProperty("grant_type")]
    public string GrantType { get; }

    [JsonProperty("refresh_token")]
    public required string RefreshToken { get; set; }

    [JsonProperty("language")]
    public string Language => CoreConfigAttribute.GetLanguageId();

    [JsonProperty("device")]
    public required string Device { get; set; }
}
