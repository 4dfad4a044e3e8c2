/*
 * Login returns a success bool, token access, refresh and logout run asynchronously, and DeviceId
 * and IsLoggedIn are read-only.
 */
using System.Threading.Tasks;
using TorbeZo.Core.SAL.Inputs.OAuth;

namespace TorbeZo.Core.Services.Contracts;

interface ITokenHolder
{
    string DeviceId { get; }
    bool IsLoggedIn { get; }
    Task<string> GetToken();
    Task DoRefreshToken();
    Task<bool> Login(LoginRequest loginRequest);
    Task Logout();
}
