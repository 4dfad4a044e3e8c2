/*
 * Empty MvvmCross activity with the branded launch theme, locked to portrait. It handles size, UI
 * mode, orientation and keyboard changes itself rather than being recreated.
 */
using Android.App;
using Android.Content.PM;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;

namespace TorbeZo.Android.Screens.Common;

[MvxActivityPresentation]
[Activity(Theme = "@style/AppTheme.BrandedLaunch", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.UiMode | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden)]
public class ReceiveNotificationActivity : MvxActivity
{
}
