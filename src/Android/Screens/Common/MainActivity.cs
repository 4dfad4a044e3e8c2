using Android.App;
using Android.Content.PM;
using Android.Views;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Core.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Tabs;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Android.Screens.Common;

/// <summary>
/// Host of the main tabs: the pager of the tab fragments above the main tab bar. A tab choice is
/// passed on to the view model.
/// </summary>
[Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
internal class MainActivity : AppBaseActivity<MainViewModel>
{
    public override void CreateView()
    {
        if (Content is null) return;

        var pager = ViewBuilder.CreateView<BaseViewPager>(this, ViewBuilder.Match, 0);
        pager.Id = Constants.MAIN_PAGER.Id();
        Content.AddView(pager);
        pager.SetWeight(1);

        var tabs = ViewBuilder.CreateView<MainTabBar>(this, ViewBuilder.Match, ViewBuilder.Wrap);
        tabs.Id = Constants.MAIN_TABS.Id();
        tabs.OnTabSelectedAction = tab => ViewModel?.TabSwitched(tab.Attribute);
        Content.AddView(tabs);
    }
}
