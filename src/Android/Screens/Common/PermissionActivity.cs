/*
 * Shows PermissionViewModel as a portrait-locked list screen by passing it as the generic argument
 * of BaseListActivity.
 */
using Android.App;
using Android.Content.PM;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Android.Screens.Common
{
    /// <summary>
    /// The listed configuration changes are handled by the running activity itself, so it is not
    /// recreated when they occur.
    /// </summary>
    [Activity(                
        Theme = "@style/AppTheme",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.KeyboardHidden
    )]
    class PermissionActivity : BaseListActivity<PermissionViewModel>
    {
        /// <summary>
        /// Empty override, so no selectors are added here.
        /// </summary>
        protected override void AddSelectors()
        {
        }
    }
}
