/*
 * Checks notification permission, opens its settings, and initializes notifications
 * asynchronously.
 */
using System.Threading.Tasks;

namespace TorbeZo.Core.Services.Contracts;

public interface IAndroidNotificationService
{
    bool HasNotificationsPermission();
    void OpenNotificationSettings();
    Task InitializeNotifications();
}
