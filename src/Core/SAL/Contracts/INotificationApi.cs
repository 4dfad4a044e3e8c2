/*
 * Registers, unregisters and sends test pushes to a device token; every call returns a plain Task.
 */
using System.Threading.Tasks;

namespace TorbeZo.Core.SAL.Contracts;

public interface INotificationApi
{
    Task RegisterDevice(string deviceToken, string platform);

    Task UnRegisterDevice(string deviceToken);

    Task SendTestPush(string deviceToken, string title, string body);
}
