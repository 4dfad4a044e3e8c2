/*
 * Like BaseApi, but the endpoint is used as given. The token holder is resolved from the container
 * on each GetToken call rather than injected.
 */
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Contracts;

namespace TorbeZo.Core.SAL.Contracts;

using System.Threading.Tasks;
using MvvmCross;

class BaseAuthApi : BaseRestApi
{
    public BaseAuthApi(EnvironmentService environmentService) : base(environmentService.ApiEndpoint)
    {
    }

    protected override string GetBaseUrl(string baseUrl) => baseUrl;

    protected override async Task<string?> GetToken()
    {
        var tokenHolder = Mvx.IoCProvider.Resolve<ITokenHolder>();

        if (!tokenHolder.IsLoggedIn)
        {
            return string.Empty;
        }

        return await tokenHolder.GetToken();
    }
}
