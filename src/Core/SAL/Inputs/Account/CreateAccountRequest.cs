/*
 * Body for creating an account. It adds the password, sent under both password and newPassword,
 * and the current language id, read at serialization time.
 */
using Newtonsoft.Json;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.SAL.Inputs.Contracts;
namespace TorbeZo.Core.SAL.Inputs.Account;

internal class CreateAccountRequest : BaseAccountRequest, IAccountInput
{
    [JsonProperty("password")]
    public string? Password { get; set; }

    [JsonProperty("newPassword")]
    public string? NewPassword => Password;

    [JsonProperty("culture")]
    public string Culture => CoreConfigAttribute.GetLanguageId();

    /// <summary>
    /// Held on the request but never serialized.
    /// </summary>
    [JsonIgnore]
    public ValidationHelper[] ValidationHelpers { get; set; } = [];
}
