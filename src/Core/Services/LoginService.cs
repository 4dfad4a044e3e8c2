using System.Threading.Tasks;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.Services.Auth;

namespace TorbeZo.Core.Services;

/// <summary>
/// The logged-in user's account, cached until logout.
/// </summary>
internal class LoginService
{
    private AccountResponse _account;

    private IAccountApi AccountApi { get; }
    private ITokenHolder TokenHolder { get; }

    public LoginService(IAccountApi accountApi, ITokenHolder tokenHolder)
    {
        AccountApi = accountApi;
        TokenHolder = tokenHolder;

        Auth.TokenHolder.OnLogoutEvent += (_, _) => _account = null;
    }

    /// <summary>
    /// Null when logged out or when the account cannot be fetched; without force a cached account
    /// is returned.
    /// </summary>
    public async Task<AccountResponse> FetchMe(bool force)
    {
        if (!TokenHolder.IsLoggedIn)
            return null;

        if (!force && _account is not null)
            return _account;

        return _account = await AccountApi.FetchAccount().ContinueWith(task => !task.IsCompletedSuccessfully ? null : task.Result);
    }
}
