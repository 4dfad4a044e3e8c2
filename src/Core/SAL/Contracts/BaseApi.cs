/*
 * Base for the API classes that resolve resources under a fixed API path on the environment's
 * endpoint. A token is supplied only while the user is logged in.
 */
using TorbeZo.Core.Services;
using Freed.Core.Contracts.DomainModels.Account;
using Freed.Core.RestApi.SAL.Contracts;
using Freed.Core.RestApi.SAL.Requests;
using Freed.Core.RestApi.SAL.Responses;
using TorbeZo.Core.Services.Contracts;

namespace TorbeZo.Core.SAL.Contracts;

using System.Threading.Tasks;

class BaseApi(ITokenHolder tokenHolder, EnvironmentService environmentService) : BaseRestApi(environmentService.ApiEndpoint)
{
    protected ITokenHolder TokenHolder { get; } = tokenHolder;

    protected override string GetBaseUrl(string baseUrl) => baseUrl + "/umbraco/api/v1/";

    protected override async Task<string?> GetToken()
    {
        // Signed-out callers get an empty string instead of a token.
        if (!TokenHolder.IsLoggedIn)
        {
            return string.Empty;
        }

        return await TokenHolder.GetToken();
    }
}
