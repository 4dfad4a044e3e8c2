/*
 * Builds the vehicle-info onboarding screen. A progress bar set to 67 is added to Content before
 * the base list is created, and four row item types are paired with their views.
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
    internal class VehicleInfoActivity : BaseListActivity<VehicleInfoViewModel>
    {
        public override void CreateView()
        {
            // Without Content, both the bar and the base layout are skipped.
            if (Content is null) return;
            var indicator = ViewBuilder.CreateView<AppProgressBar>(this, ViewBuilder.Match, 4.DpToPx());
            indicator.Progress = 67;
            Content.AddView(indicator);

            base.CreateView();
        }

        protected override void AddSelectors()
        {
            // Returns early when the list isn't available yet.
            if (List is null) return;

            List.AddSelector(typeof(EmptySpaceListView), typeof(TorbeZo.Core.BL.ListItems.EmptySpaceListItem));
            List.AddSelector(typeof(InfoListView), typeof(TorbeZo.Core.BL.ListItems.InfoListItem));
            // Select rows here use the app's OGSelectSectionItem, drawn by the shared
            // SelectSectionView.
            List.AddSelector(typeof(SelectSectionView), typeof(TorbeZo.Core.BL.SectionItems.OGSelectSectionItem));
            List.AddSelector(typeof(SubTitleListView), typeof(TorbeZo.Core.BL.ListItems.SubTitleListItem));
        }
    }
}
