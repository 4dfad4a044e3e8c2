/*
 * Portrait list screen for DetailViewModel that mixes read-only rows with editable sections: text
 * input, split input, select, date and buttons. AddSelectors maps each item type to its view and
 * does nothing when List is null.
 */
using Android.App;
using Android.Content.PM;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.ViewModels.Account;
using Freed.Core.BL.Sections;

namespace TorbeZo.Android.Screens.Account
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
    internal class DetailActivity : BaseListActivity<DetailViewModel>
    {
        protected override void AddSelectors()
        {
            if (List is null)
                return;

            List.AddSelector(typeof(InfoListView), typeof(InfoListItem));
            List.AddSelector(typeof(EmptySpaceListView), typeof(EmptySpaceListItem));
            List.AddSelector(typeof(InputSectionView), typeof(InputSectionItem));
            // The select and date views are paired with OGSelectSectionItem and
            // OGDateTimeSectionItem, not plainly named item types, so items of other section types
            // get no view from these entries.
            List.AddSelector(typeof(SelectSectionView), typeof(OGSelectSectionItem));
            List.AddSelector(typeof(ButtonSectionView), typeof(ButtonSectionItem));
            List.AddSelector(typeof(SplitInputSectionView), typeof(SplitInputSectionItem));
            List.AddSelector(typeof(DateSectionView), typeof(OGDateTimeSectionItem));
            List.AddSelector(typeof(SubTitleListView), typeof(SubTitleListItem));
        }
    }
}
