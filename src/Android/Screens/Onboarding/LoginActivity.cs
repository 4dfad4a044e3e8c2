/*
 * Lays out the login screen as a list activity whose rows come from the view model; AddSelectors
 * pairs each of five row item types with the view that draws it.
 */
using Android.App;
using Android.Content.PM;
using Freed.Android.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.ViewModels.Onboarding;

namespace TorbeZo.Android.Screens.Onboarding
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
    internal class LoginActivity : BaseListActivity<LoginViewModel>
    {
        protected override void AddSelectors()
        {
            // If there is no list, there is no mapping, and the method returns quietly.
            if (List is null) return;

            List.AddSelector(typeof(EmptySpaceListView), typeof(TorbeZo.Core.BL.ListItems.EmptySpaceListItem));
            List.AddSelector(typeof(InfoListView), typeof(TorbeZo.Core.BL.ListItems.InfoListItem));
            // ButtonSectionItem comes from the Freed core library, while the other item types here
            // belong to the app's own business layer.
            List.AddSelector(typeof(ButtonSectionView), typeof(Freed.Core.BL.Sections.ButtonSectionItem));
            List.AddSelector(typeof(InputSectionView), typeof(TorbeZo.Core.BL.SectionItems.OGInputSectionItem));
            List.AddSelector(typeof(SubTitleListView), typeof(TorbeZo.Core.BL.ListItems.SubTitleListItem));
        }
    }
}
