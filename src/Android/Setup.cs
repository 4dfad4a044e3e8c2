/*
 * MvvmCross setup for the Android app, bound to PlatformApplication; app creation is left to the
 * base setup.
 */
using Freed.Android.Base.Mvx.Lifecycle;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace TorbeZo.Android;

public class Setup : BaseSetup<PlatformApplication>
{
    protected override IMvxApplication CreateApp(IMvxIoCProvider iocProvider)
    {
        return base.CreateApp(iocProvider);
    }
}
