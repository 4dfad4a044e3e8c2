/*
 * Sends OAuth token requests. Fetching and refreshing both post to the same token endpoint, and
 * the grant_type carried by each request body tells them apart. Revoking posts through AuthPost
 * and reports true only when GetException maps the outcome to a NoContentException.
 */
using System.Threading.Tasks;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Inputs.OAuth;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.OAuth;
using TorbeZo.Core.Services;
using Freed.Core.RestApi.SAL.Requests;
using Freed.Core.RestApi.BL.Exceptions;

namespace TorbeZo.Core.SAL.Implementations;
internal class AuthApi(EnvironmentService environmentService) : BaseAuthApi(environmentService), IAuthApi
{
    public Task<TokenResponse?> FetchToken(LoginRequest request)
        => Post<TokenResponse>("oauth/token", new JsonRequest<LoginRequest>
        {
            Request = request
        });

    public Task<TokenResponse?> RefreshToken(RefreshTokenRequest request)
        => Post<TokenResponse>("oauth/token", new JsonRequest<RefreshTokenRequest>
        {
            Request = request
        });

    public Task<bool> RevokeToken(RevokeTokenRequest request)
        => AuthPost<BaseResponse>("oauth/revoke", new JsonRequest<RevokeTokenRequest>
        {
            Request = request
        }).ContinueWith(t => GetException(t.Exception) is NoContentException);
}
