/*
 * Non-list counterpart for main-screen tabs, with the same tab layout, pager and MainViewModel
 * host. Its NavigationBar header gets a TopBarColor background, and its title is always bound to
 * the view model Title, with no ShowTitle switch.
 */
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.UI.Components.NavigationBar;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels;
using TorbeZo.Android.Common;
using TorbeZo.Core.ViewModels.Common;
using System;

namespace TorbeZo.Android.Screens.Base
{
    internal abstract class BaseMainTabFragment<TViewModel> : AppBaseTabFragment<TViewModel> where TViewModel : AppViewModel
    {
        protected NavigationBar NavigationBar;
        protected override string TabLayoutResourceId => Constants.MAIN_TABS;
        protected override string ViewPagerResourceId => Constants.MAIN_PAGER;
        protected override Type ActivityHostViewModelType => typeof(MainViewModel);

        protected override void AddHeader(global::Android.Widget.LinearLayout layout)
        {
            NavigationBar = ViewBuilder.CreateView<NavigationBar>(Context, ViewBuilder.Match, ViewBuilder.Wrap);

            // Only this variant sets an explicit background on the bar; the list variant leaves
            // the bar's default.
            NavigationBar.SetBackgroundColor(Colors.TopBarColor.ToColor());

            layout.AddView(NavigationBar);
        }

        protected override void Bind()
        {
            base.Bind();
            var set = CreateBindingSet();
            set.Bind(NavigationBar).For(v => v.Title).To(x => x.Title);

            set.Apply();
        }
    }
}
