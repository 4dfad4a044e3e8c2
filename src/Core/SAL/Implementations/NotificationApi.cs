/*
 * Registers and unregisters a device token for push notifications and asks the server to send a
 * test push. Every value is passed in the query string of a POST.
 */
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Responses;
using System.Threading.Tasks;
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Contracts;
using System.Diagnostics;

namespace TorbeZo.Core.SAL.Implementations;

class NotificationApi : BaseApi, INotificationApi
{
    public NotificationApi(ITokenHolder tokenHolder, EnvironmentService environmentService) : base(tokenHolder, environmentService)
    {
    }

    /// <summary>
    /// The task is returned without being awaited, so a caller must await it to see a failure, and
    /// the response body is discarded.
    /// </summary>
    [DebuggerStepThrough]
    public Task RegisterDevice(string deviceToken, string platform)
    {
        // The token and platform are placed into the query exactly as given.
        string query = $"?deviceToken={deviceToken}&platform={platform}";

        return AuthPost<BaseResponse>("messagebox/notifications/RegisterDevice" + query);
    }

    [DebuggerStepThrough]
    public Task SendTestPush(string deviceToken, string title, string body)
    {
        // The title and body are escaped, so any text arrives whole.
        string query = $"?deviceToken={deviceToken}&title={Uri.EscapeDataString(title)}&body={Uri.EscapeDataString(body)}";

        return AuthPost<BaseResponse>("messagebox/notifications/SendTestNotification" + query);
    }

    [DebuggerStepThrough]
    public Task UnRegisterDevice(string deviceToken)
    {
        string query = $"?deviceToken={deviceToken}";

        return AuthPost<BaseResponse>("messagebox/notifications/UnRegisterDevice" + query);
    }
}
