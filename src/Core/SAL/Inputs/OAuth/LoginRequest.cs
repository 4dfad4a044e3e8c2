/*
 * Body for the password grant of the token endpoint. Grant_type is fixed to password in the
 * constructor, the email is sent as username, and password, language and device are left out of
 * the JSON when null.
 */
using Newtonsoft.Json;
using TorbeZo.Core.SAL.Inputs.Contracts;
using Freed.Core.BL.Contracts;

namespace TorbeZo.Core.SAL.Inputs.OAuth;

internal class LoginRequest : IAccountInput
{
    public LoginRequest() => GrantType = "password";

    [JsonProperty("username")]
    public string Email { get; set; } = string.Empty;

    /// <summary>
    /// Get-only but still serialized; it cannot change after construction.
    /// </summary>
    [JsonProperty("grant_type")]
    public string GrantType { get; }

    [JsonProperty("password", NullValueHandling = NullValueHandling.Ignore)]
    public string Password { get; set; }

    [JsonProperty("language", NullValueHandling = NullValueHandling.Ignore)]
    public string Language { get; set; }

    [JsonProperty("device", NullValueHandling = NullValueHandling.Ignore)]
    public string Device { get; set; }
}
