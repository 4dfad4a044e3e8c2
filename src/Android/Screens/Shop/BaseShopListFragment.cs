/*
 * Generic base for shop list tabs. Any view model derived from BaseListViewModel gets its Items as
 * the list source and a full-width sort button above the list, bound to its C_Sort command.
 * ProductResponse items are drawn as ProductListView rows. The shop tab layout and pager ids and
 * the MainViewModel host type are fixed here for every subclass.
 */
using System;
using System.Linq.Expressions;
using Android.Widget;
using Freed.Android.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core;
using TorbeZo.Core.SAL.Responses.Shop;
using TorbeZo.Core.ViewModels.Common;
using TorbeZo.Core.ViewModels.Shop;

namespace TorbeZo.Android.Screens.Shop
{
    internal class BaseShopListFragment<TViewModel> : BaseListFragment<TViewModel>
        where TViewModel : BaseListViewModel
    {
        private ButtonView _sort;

        protected override Expression<Func<TViewModel, object>> ItemsSource => vm => vm.Items;

        protected override string TabLayoutResourceId => Constants.SHOP_TABS;

        protected override string ViewPagerResourceId => Constants.SHOP_PAGER;

        protected override Type ActivityHostViewModelType => typeof(MainViewModel);

        protected override void AddHeader(LinearLayout layout)
        {
            // Built with the fragment's Context; Bind later sets the button's DataContext, so
            // _sort must exist before Bind uses it.
            _sort = ViewBuilder.CreateView<ButtonView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _sort.SetMargins(Dimensions.Padding, Dimensions.HalfPadding);
            layout.AddView(_sort);
        }

        protected override void AddSelectors()
        {
            if (List is null) return;

            List.AddSelector(typeof(ProductListView), typeof(ProductResponse));
        }

        protected override void Bind()
        {
            base.Bind();

            var set = CreateBindingSet();
            set.Bind(_sort).For("DataContext").To(x => x.C_Sort);
            set.Apply();
        }
    }
}
