/*
 * Builds the registration onboarding screen. A progress bar set to 33 goes into Content ahead of
 * the base list, and five row item types, including checkbox rows, are paired with their views.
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
    internal class RegisterFlowActivity : BaseListActivity<RegisterFlowViewModel>
    {
        public override void CreateView()
        {
            // Returning here also skips base.CreateView, so nothing is built without a Content
            // container.
            if (Content is null) return;
            var indicator = ViewBuilder.CreateView<AppProgressBar>(this, ViewBuilder.Match, 4.DpToPx());
            indicator.Progress = 33;
            Content.AddView(indicator);

            // Called after the bar is added, so the bar comes before the base content in Content.
            base.CreateView();
        }

        protected override void AddSelectors()
        {
            if (List is null) return;

            List.AddSelector(typeof(EmptySpaceListView), typeof(TorbeZo.Core.BL.ListItems.EmptySpaceListItem));
            List.AddSelector(typeof(InfoListView), typeof(TorbeZo.Core.BL.ListItems.InfoListItem));
            List.AddSelector(typeof(InputSectionView), typeof(TorbeZo.Core.BL.SectionItems.OGInputSectionItem));
            // Uses the Freed library's CheckboxSectionItem with CheckboxSectionView, not the OG
            // checkbox pair used on the filter screen.
            List.AddSelector(typeof(CheckboxSectionView), typeof(Freed.Core.BL.Sections.CheckboxSectionItem));
            List.AddSelector(typeof(SubTitleListView), typeof(TorbeZo.Core.BL.ListItems.SubTitleListItem));
        }
    }
}
