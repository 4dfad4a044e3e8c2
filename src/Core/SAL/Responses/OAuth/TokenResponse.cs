/*
 * Maps an OAuth token reply from JSON, where null values leave properties at their defaults.
 */
namespace TorbeZo.Core.SAL.Responses.OAuth;

internal class TokenResponse : BaseResponse
{
	[JsonProperty("access_token", NullValueHandling = NullValueHandling.Ignore)]
	public string AccessToken { get; set; }

	[JsonProperty("refresh_token", NullValueHandling = NullValueHandling.Ignore)]
	public string RefreshToken { get; set; }

	[JsonProperty("token_type", NullValueHandling = NullValueHandling.Ignore)]
	public string TokenType { get; set; }

	/// <summary>
	/// A missing value stays 0, so the stored expiry becomes the moment of parsing.
	/// </summary>
	[JsonProperty("expires_in", NullValueHandling = NullValueHandling.Ignore)]
	public int ExpiresInSeconds { get; set; }
}
