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
    /// Sets up the platform's notifications and registers its push token; nothing is registered
    /// without a token.
    /// </summary>
    public async void UpdateNotifications()
    {
        if (Mvx.IoCProvider.CanResolve<IAndroidNotificationService>())
            await Mvx.IoCProvider.Resolve<IAndroidNotificationService>().InitializeNotifications();

        var token = await GetToken();
        if (string.IsNullOrEmpty(token))
            return;

        await NotificationApi.RegisterDevice(token, DeviceInfo.Platform.ToString().ToLowerInvariant());
        _registeredToken = token;
    }

    /// <summary>
    /// The platform's push token, null while there is none.
    /// </summary>
    public Task<string> GetToken() => Platform?.GetToken() ?? Task.FromResult<string>(null);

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
