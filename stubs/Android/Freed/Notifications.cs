// Stand-in for Freed.Android's notifications module. Push messages cannot reach the phone here:
// the module keeps the channel and template it is given and hands out this install's push token
// once notifications are allowed.
using Android.App;
using Android.Content;
using Android.Graphics;
using Freed.Core.Controllers.Contracts;
using Phone;

namespace Freed.Android.Base.Abstractions.Modules.Notifications
{
    public interface INotifications
    {
    }
}

namespace Freed.Android.Modules.Notifications
{
    using global::Freed.Android.Base.Abstractions.Modules.Notifications;
    using global::Freed.Android.Modules.Notifications.Utils;

    public class NotificationsModule : INotifications
    {
    }

    public class NotificationManager : IPlatformNotificationController
    {
        private readonly string _token = "push-" + Guid.NewGuid().ToString("N");

        public static Base.NotificationChannel Channel { get; private set; }

        public static Base.Notification Template { get; private set; }

        public static Task Initialize(Context context, Base.NotificationChannel channel, Base.Notification notification)
        {
            Channel = channel;
            Template = notification;
            return Task.CompletedTask;
        }

        public Task<string> GetToken() => Task.FromResult(NotificationUtils.NotificationsEnabled(global::Android.App.Application.Context) ? _token : null);
    }
}

namespace Freed.Android.Modules.Notifications.Base
{
    public class NotificationChannel
    {
        public string ChannelId { get; set; }
        public string ChannelName { get; set; }
        public bool EnableLights { get; set; }
        public bool EnableVibration { get; set; }
        public Color LightColor { get; set; }
    }

    public class Notification
    {
        public int SmallIcon { get; set; }
        public Type ShowClass { get; set; }
        public PendingIntentFlags PendingIntentFlags { get; set; }
        public string ChannelId { get; set; }
        public string ChannelName { get; set; }
    }
}

namespace Freed.Android.Modules.Notifications.Utils
{
    public static class NotificationUtils
    {
        public static bool NotificationsEnabled(Context context) => Device.IsGranted(global::Android.Manifest.Permission.PostNotifications);

        public static void OpenNotificationSettings(Activity activity) =>
            activity.StartActivity(new Intent(global::Android.Provider.Settings.ActionAppNotificationSettings));
    }
}
