using System;
using System.Threading.Tasks;
using Freed.Core.Controllers.Contracts;
using Freed.Core.Services.Events;
using Microsoft.Maui.Devices;

namespace TorbeZo.Core.Services;

/// <summary>
/// Push notifications: asks for the permission, registers this device's push token with the
/// server and unregisters it on logout.
/// </summary>
internal class NotificationService : INotificationController
{
    private string _registeredToken;

    private INotificationApi NotificationApi { get; }

    public NotificationService(INotificationApi notificationApi)
    {
        NotificationApi = notificationApi;
    }

    private static IPlatformNotificationController Platform =>
        Mvx.IoCProvider.CanResolve<IPlatformNotificationController>() ? Mvx.IoCProvider.Resolve<IPlatformNotificationController>() : null;

    public void RequestPermission(Action<PermissionType> callback) =>
        DependencyResolver.Resolve<IInteractionsService>().RequestPermission(this, new RequestPermissionEventArgs
        {
            PermissionTypes = PermissionType.Notifications,
            Callback = callback
        });

    /// <summary>
    /// Registers the platform's push token; nothing happens without a token.
    /// </summary>
    public async void UpdateNotifications()
    {
        var token = Platform is null ? null : await Platform.GetToken();
        if (string.IsNullOrEmpty(token))
            return;

        await NotificationApi.RegisterDevice(token, DeviceInfo.Platform.ToString().ToLowerInvariant());
        _registeredToken = token;
    }

    /// <summary>
    /// A failed call is ignored, so logout goes on.
    /// </summary>
    public async Task UnRegister()
    {
        if (_registeredToken is null)
            return;

        await NotificationApi.UnRegisterDevice(_registeredToken).ContinueWith(_ => { });
        _registeredToken = null;
    }
}
