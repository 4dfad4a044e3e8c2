/*
 * Portrait-locked list screen for DebugViewModel whose layout comes from BaseListActivity; this
 * class only pairs each item type with the view that renders it. The listed configuration changes
 * are handled by the activity itself, so rotation, keyboard, size and night-mode switches don't
 * recreate it.
 */
using Android.App;
using Android.Content.PM;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.ViewModels.Account;
using Freed.Core.BL.Sections;

namespace TorbeZo.Android.Screens.Account
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
    internal class DebugActivity : BaseListActivity<DebugViewModel>
    {
        protected override void AddSelectors()
        {
            // If the base has no List, no selectors are registered and the method returns quietly.
            if (List is null)
                return;

            List.AddSelector(typeof(EmptySpaceListView), typeof(EmptySpaceListItem));
            List.AddSelector(typeof(SubTitleListView), typeof(SubTitleListItem));
            List.AddSelector(typeof(InfoListView), typeof(InfoListItem));
            List.AddSelector(typeof(ButtonSectionView), typeof(ButtonSectionItem));
        }
    }
}
