/*
 * Settings list for SettingsViewModel on a white background. Menu entries are rendered by
 * MenuListView and permission entries by PermissionListView. Registration is skipped when the base
 * has no List.
 */
using Android.App;
using Android.Content.PM;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Account;

namespace TorbeZo.Android.Screens.Account
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
    internal class SettingsActivity : BaseListActivity<SettingsViewModel>
    {
        protected override Freed.Core.UI.FreedColor BackgroundColor => Colors.White;

        protected override void AddSelectors()
        {
            if (List is null)
                return;

            List.AddSelector(typeof(MenuListView), typeof(MenuItem));
            List.AddSelector(typeof(PermissionListView), typeof(PermissionListItem));
        }
    }
}
