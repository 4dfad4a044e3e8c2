/*
 * Sets up app notifications at most once, and only when the user has allowed them. It builds a
 * default channel, plus a notification template tied to that channel and to the activity it opens.
 * It then hands both to the notification library. Any failure is sent to error tracking instead of
 * reaching the caller.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Modules.Notifications;
using Freed.Android.Modules.Notifications.Base;
using Freed.Android.Modules.Notifications.Utils;
using Freed.Core;
using Microsoft.Maui.ApplicationModel;
using TorbeZo.Android.Screens.Common;
using TorbeZo.Core.Services.Contracts;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.Services;

/// <summary>
/// The android notification service.
/// </summary>
public class AndroidNotificationService : IAndroidNotificationService
{
	/// <summary>
	/// Checking if notifications have been initialized
	/// </summary>
	public bool HasInitializedNotifications { get; set; }

	/// <summary>
	/// Checking if notifications permission has been granted
	/// </summary>
	public bool HasNotificationsPermission() => NotificationUtils.NotificationsEnabled(Platform.AppContext);

	/// <summary>
	/// Opens notification settings
	/// </summary>
	public void OpenNotificationSettings() => NotificationUtils.OpenNotificationSettings(Platform.CurrentActivity!);

	/// <summary>
	/// Initializing the notifications
	/// </summary>
	/// <returns>A task.</returns>
	public async Task InitializeNotifications()
	{
		// Without permission the flag stays false, so a later call made after permission is
		// granted can still initialize.
		if (!HasNotificationsPermission() || HasInitializedNotifications)
			return;

		// The flag is set before the await, so a second call during initialization returns early;
		// it stays true even if initialization then fails.
		HasInitializedNotifications = true;
		
		var channel = new Freed.Android.Modules.Notifications.Base.NotificationChannel
		{
			ChannelId = "torbezo_default",
			ChannelName = "Default",
			EnableLights = true,
			EnableVibration = true,
			LightColor = Colors.DarkGreen.ToColor()
		};

		// The template reuses the channel's id and name, so notifications are posted on the
		// channel created above.
		var notification = new Freed.Android.Modules.Notifications.Base.Notification
		{
			SmallIcon = 		"ic_notification".GetIdentifier("mipmap"),
			ShowClass = 		typeof(ReceiveNotificationActivity),
			PendingIntentFlags = PendingIntentFlags.CancelCurrent,
			ChannelId = 		channel.ChannelId,
			ChannelName = 		channel.ChannelName
		};
		
		try
		{
			Modules.GetModule<Freed.Android.Base.Abstractions.Modules.Notifications.INotifications>();
			// The module lookup's result above is discarded; only the manager initialization uses
			// the channel and template.
			await Freed.Android.Modules.Notifications.NotificationManager.Initialize(global::Android.App.Application.Context, channel, notification);
		}
		catch (Exception e)
		{
			// Errors are swallowed; if there is no error tracking module, they are dropped
			// silently.
			Modules.AppCenter?.TrackError(e);
		}
	}
}
