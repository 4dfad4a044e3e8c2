/*
 * List-tab base for the main screen: it gives its base the main tab layout, the pager ids and
 * MainViewModel as the host type. It also adds a NavigationBar header above the list. Bind binds
 * the bar's Title to the view model unless a subclass turns ShowTitle off.
 */
using Android.Widget;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.UI.Components.NavigationBar;
using TorbeZo.Core.ViewModels;
using TorbeZo.Android.Common;
using TorbeZo.Core.ViewModels.Common;
using System;

namespace TorbeZo.Android.Screens.Base
{
    internal abstract class BaseMainListTabFragment<TViewModel> : BaseListFragment<TViewModel> where TViewModel : AppViewModel
    {
        public NavigationBar NavigationBar;

        protected override string TabLayoutResourceId => Constants.MAIN_TABS;
        protected override string ViewPagerResourceId => Constants.MAIN_PAGER;
        protected override Type ActivityHostViewModelType => typeof(MainViewModel);
        /// <summary>
        /// Subclasses return false to keep the bar but leave its title unbound.
        /// </summary>
        protected virtual bool ShowTitle => true;

        protected override void AddHeader(LinearLayout layout)
        {
            // Bind reads NavigationBar, so this header must be created before Bind runs.
            NavigationBar = ViewBuilder.CreateView<NavigationBar>(Context, ViewBuilder.Match, ViewBuilder.Wrap);

            layout.AddView(NavigationBar);
        }

        protected override void Bind()
        {
            base.Bind();
            var set = CreateBindingSet();

            if (ShowTitle)
                set.Bind(NavigationBar).For(v => v.Title).To(x => x.Title);

            set.Apply();
        }
    }
}
