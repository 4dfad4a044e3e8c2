/*
 * Tracks which of the location and notification permissions the app holds, and runs the first-run
 * prompts for them. Grant state reaches GrantedTypes only through the interactions service's
 * permission-request event. UpdatePermission also uses that event to store in shared preferences
 * that each permission has been asked for. RequestMainPermissions either asks for both permissions
 * again directly, when any asked-flag is stored, or shows a notice dialog with one page per
 * permission whose buttons start the single requests. The request callbacks move that dialog on,
 * start location listening and refresh notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core;
using Freed.Core.Common;
using Freed.Core.Modules;
using Freed.Core.RestApi;
using Freed.Core.Services;
using Freed.Core.Services.Contracts;
using Freed.Core.Services.Events;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using MvvmCross;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Common;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Common;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.Services;

class PermissionService : ITranslatable
{
    /// <summary>
    /// Preference keys, all kept in the PreferencesSharedName store; each holds true once its
    /// prompt or request has happened, and false is read when the key is absent.
    /// </summary>
    const string RequestMainPermissionsKey = "RequestMainPermissionsKey";
    const string RequestLocationPermissionsKey = "RequestLocationPermissionsKey";
    const string RequestNotificationsPermissionsKey = "RequestNotificationsPermissionsKey";
    const string PreferencesSharedName = "PreferencesSharedName";

    IPreferences Preferences { get; }

    public PermissionService(IPreferences preferences)
    {
        // The subscription lasts for the service's lifetime; without it GrantedTypes would never
        // gain Location or Notifications.
        DependencyResolver.Resolve<IInteractionsService>().OnPermissionRequest += OnPermissionRequest;
        Preferences = preferences;
    }

    /// <summary>
    /// Bit flags of the permissions granted so far; they start empty and are set and cleared only
    /// in UpdatePermission.
    /// </summary>
    PermissionType GrantedTypes { get; set; }

    /// <summary>
    /// HasFlag needs every bit of type, so a combined value such as Location | Notifications is
    /// true only when both are granted.
    /// </summary>
    public bool HasPermission(PermissionType type) => GrantedTypes.HasFlag(type);

    void OnPermissionRequest(object sender, PermissionRequestEventArgs args)
    {
        UpdatePermission(args, PermissionType.Location, RequestLocationPermissionsKey);
        UpdatePermission(args, PermissionType.Notifications, RequestNotificationsPermissionsKey);
    }

    /// <summary>
    /// Permissions outside this request are left as they were. For a permission that was asked, the
    /// asked-flag is stored whether or not it was granted, so RequestMainPermissions later skips
    /// the first-run dialog.
    /// </summary>
    void UpdatePermission(PermissionRequestEventArgs args, PermissionType permission, string permissionKey)
    {
        if (!args.Type.HasFlag(permission))
        {
            return;
        }

        Preferences.Set(permissionKey, true, PreferencesSharedName);

        if (args.GrantedType.HasFlag(permission))
        {
            // Example: with Notifications already granted and Location now granted, GrantedTypes
            // becomes Location | Notifications.
            GrantedTypes |= permission;

            if (permission == PermissionType.Location)
            {
                // ToArray takes a copy first, so the loop walks a fixed list even if a callback
                // changes the navigation stack.
                foreach (ILocationPermissionViewModel viewModel in Mvx.IoCProvider.Resolve<IFreedNavigationService>().GetViewModels<ILocationPermissionViewModel>().ToArray())
                {
                    viewModel.OnLocationPermissionGranted();
                }

                // Runs after GrantedTypes has gained Location, which StartLocationListening
                // checks.
                StartLocationListening();
            }
        }
        else
        {
            // A denial clears only this bit; for example, Location | Notifications with Location
            // denied leaves Notifications.
            GrantedTypes &= ~permission;
        }
    }

    public async Task RequestMainPermissions()
    {
        bool hasAskedLocationPermission = Preferences.Get(RequestLocationPermissionsKey, false, PreferencesSharedName);
        bool hasAskedNotificationsPermission = Preferences.Get(RequestNotificationsPermissionsKey, false, PreferencesSharedName);

        // Either stored flag means the user has seen the prompts before, so both permissions are
        // asked for again without the dialog and the callback handles the result.
        if (hasAskedLocationPermission || hasAskedNotificationsPermission)
        {
            DependencyResolver.Resolve<IInteractionsService>().RequestPermission(this, new RequestPermissionEventArgs
            {
                PermissionTypes = PermissionType.Location | PermissionType.Notifications,
                Callback = OnRequestPermission
            });
            return;
        }

        // Reached only when neither single flag is set; the main flag can still be set if the
        // dialog was shown but no request button was used.
        bool hasAskedMainPermissions = Preferences.Get(RequestMainPermissionsKey, false, PreferencesSharedName);
        if (hasAskedMainPermissions)
        {
            DependencyResolver.Resolve<IInteractionsService>().RequestPermission(this, new RequestPermissionEventArgs
            {
                PermissionTypes = PermissionType.Location | PermissionType.Notifications,
                Callback = OnRequestPermission
            });
            return;
        }

        // Waits 1.5 seconds before building the dialog; the translations are loaded next because
        // the dialog texts come from the T_ properties.
        await Task.Delay(1500);

        this.SetTranslations();

        List<NoticeDialogHelper> noticeDialogItems = new List<NoticeDialogHelper>();
        List<FooterActionHelper> footerActions = new List<FooterActionHelper>();
        // Both asked-flags are false here because of the returns above, so the location page is
        // always added and the notification page depends only on the platform.
        if (!hasAskedLocationPermission)
        {
            NoticeDialogHelper locationDialogHelper = new NoticeDialogHelper(
                Images.LocationPermission,
                T_LocationPermissionTitle,
                T_LocationPermissionBody);
            noticeDialogItems.Add(locationDialogHelper);
            footerActions.Add(new FooterActionHelper
            {
                Action = DoRequestLocationPermission,
                ButtonText = T_LocationPermission_Button,
            });
        }

        DevicePlatform platform = DeviceInfo.Platform;
        // && binds tighter than ||, so this reads: iOS, or Android with major version 13 or
        // higher, and only these get a notification page. On older Android the request is made at
        // once with no page, and other platforms get neither.
        if ((platform == DevicePlatform.iOS || platform == DevicePlatform.Android && DeviceInfo.Version.Major >= 13) && !hasAskedNotificationsPermission)
        {
            NoticeDialogHelper notificationsDialogHelper = new NoticeDialogHelper(
                Images.NotificationPermission,
                T_NotificationPermissionTitle,
                T_NotificationPermissionBody);
            noticeDialogItems.Add(notificationsDialogHelper);
            footerActions.Add(new FooterActionHelper
            {
                Action = DoRequestNotificationPermission,
                ButtonText = T_NotificationPermission_Button,
            });
        }
        else if (platform == DevicePlatform.Android)
        {
            DoRequestNotificationPermission(null);
        }

        if (noticeDialogItems.Count == 0)
        {
            return;
        }

        // Set only when a dialog is really shown, so a later call takes the direct-request path
        // above.
        Preferences.Set(RequestMainPermissionsKey, true, PreferencesSharedName);

        // The second argument is true when the dialog has one page, as with location only on older
        // Android.
        await Mvx.IoCProvider.Resolve<IFreedNavigationService>()!.Navigate(
            new NoticeDialogViewModel(noticeDialogItems.ToArray(), noticeDialogItems.Count == 1, true, footerActions.ToArray()));
    }

    /// <summary>
    /// Callback for the combined request; each handler checks its own flag in type.
    /// </summary>
    void OnRequestPermission(PermissionType type)
    {
        OnRequestLocationPermission(type);
        OnRequestNotificationPermission(type);
    }

    void DoRequestLocationPermission(object param) =>
        DependencyResolver.Resolve<IInteractionsService>().RequestPermission(this, new RequestPermissionEventArgs
        {
            PermissionTypes = PermissionType.Location, Callback = OnRequestLocationPermission
        });

    /// <summary>
    /// type gives the outcome, but StartLocationListening also needs Location in GrantedTypes,
    /// which the event handler sets. Afterwards the notice dialog, if open, moves to its next page
    /// or closes.
    /// </summary>
    void OnRequestLocationPermission(PermissionType type)
    {
        if (type.HasFlag(PermissionType.Location))
        {
            StartLocationListening();
        }

        NoticeDialogViewModel? viewModel = Mvx.IoCProvider.Resolve<IFreedNavigationService>()!.GetViewModel<NoticeDialogViewModel>();
        viewModel?.DoNextOrClose();
    }

    void DoRequestNotificationPermission(object param) =>
        Mvx.IoCProvider.Resolve<NotificationService>().RequestPermission(OnRequestNotificationPermission);

    void OnRequestNotificationPermission(PermissionType type)
    {
        OnRequestNotificationPermission(type.HasFlag(PermissionType.Notifications));
    }

    /// <summary>
    /// Marks notifications as asked even for requests made outside the dialog, such as the direct
    /// request on older Android. The dialog is moved on only on platforms that gave notifications a
    /// page, so on older Android the location page is not skipped. A grant triggers
    /// UpdateNotifications, but GrantedTypes is not changed here.
    /// </summary>
    void OnRequestNotificationPermission(bool hasPermission)
    {
        Preferences.Set(RequestNotificationsPermissionsKey, true, PreferencesSharedName);
        DevicePlatform platform = DeviceInfo.Platform;
        if (platform == DevicePlatform.iOS || platform == DevicePlatform.Android && DeviceInfo.Version.Major >= 13)
        {
            NoticeDialogViewModel? viewModel = Mvx.IoCProvider.Resolve<IFreedNavigationService>()!.GetViewModel<NoticeDialogViewModel>();
            viewModel?.DoNextOrClose();
        }

        if (hasPermission)
        {
            Mvx.IoCProvider.Resolve<NotificationService>().UpdateNotifications();
        }
    }

    /// <summary>
    /// Does nothing unless GrantedTypes holds Location, so callers may call it whatever the
    /// outcome.
    /// </summary>
    void StartLocationListening()
    {
        if (!HasPermission(PermissionType.Location))
        {
            return;
        }

        Mvx.IoCProvider.Resolve<GeolocationService>().UpdateLocationPermission();
    }

    #region ITranslatable

    /// <summary>
    /// Dialog texts, read only after RequestMainPermissions calls SetTranslations.
    /// </summary>
    public string T_LocationPermissionTitle { get; private set; }
    public string T_LocationPermissionBody { get; private set; }
    public string T_LocationPermission_Button { get; private set; }
    public string T_NotificationPermissionTitle { get; private set; }
    public string T_NotificationPermissionBody { get; private set; }
    public string T_NotificationPermission_Button { get; private set; }

    #endregion
}
