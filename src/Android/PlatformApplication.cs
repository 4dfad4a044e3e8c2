/*
 * Android-side application that points the core at its own assembly, adds the notifications module
 * and registers platform notification services on top of the base singletons.
 */
using Freed.Android.Modules.Notifications;
using Freed.Core.Controllers.Contracts;
using TorbeZo.Core;
using TorbeZo.Core.Common;
using TorbeZo.Core.Services.Contracts;
using System;
using System.Reflection;

namespace TorbeZo.Android;

public class PlatformApplication : Core.Application
{
    protected override Assembly GetCoreAssembly()
    {
        return GetType().Assembly;
    }

    protected override Type[] GetPlatFormModuleTypes()
    {
        return
        [
            typeof(NotificationsModule),
        ];
    }

    protected override void RegisterSingletons()
    {
        // Base registrations run first, so the two platform entries below are added after them.
        base.RegisterSingletons();

        Register<IPlatformNotificationController>(new NotificationManager());
        // Registered through RegisterLazy with a type, unlike the notification manager above,
        // which is built here.
        RegisterLazy<IAndroidNotificationService, Services.AndroidNotificationService>();
    }
}
