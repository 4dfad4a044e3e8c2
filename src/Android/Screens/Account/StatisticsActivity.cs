/*
 * Portrait list screen for StatisticsViewModel that shows only info rows and empty spacers. Each
 * type is paired with its view, and nothing is registered when List is null.
 */
using Android.App;
using Android.Content.PM;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.ViewModels.Account;

namespace TorbeZo.Android.Screens.Account
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
    internal class StatisticsActivity : BaseListActivity<StatisticsViewModel>
    {
        protected override void AddSelectors()
        {
            if (List is null)
                return;

            List.AddSelector(typeof(InfoListView), typeof(InfoListItem));
            List.AddSelector(typeof(EmptySpaceListView), typeof(EmptySpaceListItem));
        }
    }
}
