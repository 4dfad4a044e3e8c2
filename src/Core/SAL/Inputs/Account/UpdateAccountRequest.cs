/*
 * Body for updating an account, adding optional old and new passwords to the shared profile
 * fields.
 */
using Newtonsoft.Json;

namespace TorbeZo.Core.SAL.Inputs.Account;

internal class UpdateAccountRequest : BaseAccountRequest
{
    [JsonProperty("oldPassword")]
    public string? OldPassword { get; set; }

    [JsonProperty("newPassword")]
    public string? NewPassword { get; set; }
}
