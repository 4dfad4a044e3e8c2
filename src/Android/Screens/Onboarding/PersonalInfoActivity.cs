/*
 * Builds the personal-info onboarding screen. A thin progress bar is added to Content before the
 * base list is built, and seven row item types are paired with their views.
 */
using Android.App;
using Android.Content.PM;
using Freed.Android.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.ViewModels.Onboarding;

namespace TorbeZo.Android.Screens.Onboarding
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
    internal class PersonalInfoActivity : BaseListActivity<PersonalInfoViewModel>
    {
        public override void CreateView()
        {
            // If Content is missing, neither the bar nor the base layout is created.
            if (Content is null) return;
            // The bar is full width and 4 dp tall; the progress set here is 100, against 33 and 67
            // on the register and vehicle screens.
            var indicator = ViewBuilder.CreateView<AppProgressBar>(this, ViewBuilder.Match, 4.DpToPx());
            indicator.Progress = 100;
            Content.AddView(indicator);

            base.CreateView();
        }

        protected override void AddSelectors()
        {
            if (List is null) return;

            List.AddSelector(typeof(EmptySpaceListView), typeof(TorbeZo.Core.BL.ListItems.EmptySpaceListItem));
            List.AddSelector(typeof(InfoListView), typeof(TorbeZo.Core.BL.ListItems.InfoListItem));
            List.AddSelector(typeof(InputSectionView), typeof(TorbeZo.Core.BL.SectionItems.OGInputSectionItem));
            List.AddSelector(typeof(DateSectionView), typeof(Freed.Core.BL.Sections.DateTimeSectionItem));
            List.AddSelector(typeof(SplitInputSectionView), typeof(TorbeZo.Core.BL.SectionItems.SplitInputSectionItem));
            // The key is SelectSectionItem closed over IListItem, unlike the vehicle and filter
            // screens, which pair the same view with OGSelectSectionItem.
            List.AddSelector(typeof(SelectSectionView), typeof(Freed.Core.BL.Sections.SelectSectionItem<Freed.Core.BL.Contracts.IListItem>));
            List.AddSelector(typeof(SubTitleListView), typeof(TorbeZo.Core.BL.ListItems.SubTitleListItem));
        }
    }
}
