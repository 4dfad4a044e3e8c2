/*
 * Android application type that binds the shared base application to this app's Setup and
 * PlatformApplication. It registers Setup from the platform assembly and loads no extra modules.
 */
using Android.Runtime;
using Freed.Android.Base.Mvx.Lifecycle;
using MvvmCross;
using MvvmCross.Core;
using TorbeZo.Core;
using TorbeZo.Core.Common;
using System;
using System.Threading.Tasks;

namespace TorbeZo.Android;

public abstract class BaseApplication(IntPtr javaReference, JniHandleOwnership transfer)
    : BaseApplication<Setup, PlatformApplication>(javaReference, transfer)
{
    protected override void RegisterSetup()
    {
        // Setup is registered against the assembly that holds PlatformApplication.
        this.RegisterSetupType<Setup>(typeof(PlatformApplication).Assembly);
    }

    public override Task LoadModules()
    {
        return Task.CompletedTask;
    }
}
