/*
 * Token calls: the login and refresh requests each produce a TokenResponse, while revoking a token
 * only returns a bool.
 */
using System.Threading.Tasks;
using TorbeZo.Core.SAL.Inputs.OAuth;
using TorbeZo.Core.SAL.Responses.OAuth;

namespace TorbeZo.Core.SAL.Contracts;

interface IAuthApi
{
    Task<TokenResponse> FetchToken(LoginRequest request);
    Task<bool> RevokeToken(RevokeTokenRequest request);
    Task<TokenResponse> RefreshToken(RefreshTokenRequest request);
}
