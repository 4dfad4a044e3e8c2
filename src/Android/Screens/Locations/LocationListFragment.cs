/*
 * Defines the list tab of the locations screen, shown inside LocationsOverviewFragment's tab pager
 * next to the map tab. AddHeader builds a bar holding a search input and a square filter button
 * above the list. Bind then attaches those two views to ListViewModel. Items are listed from
 * vm.Items, and each LocationResponse item is drawn with LocationItemListView.
 */
using System;
using Android.Runtime;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Locations;
using System.Linq.Expressions;

namespace TorbeZo.Android.Screens.Locations
{
    [MvxTabLayoutPresentation]
    [Register(nameof(LocationListFragment))]
    internal class LocationListFragment : BaseListFragment<ListViewModel>
    {
        /// <summary>
        /// Both fields are created in AddHeader and only bound afterwards in Bind.
        /// </summary>
        IconButton _filter;
        InputView _search;

        protected override void Bind()
        {
            base.Bind();

            // The bindings below target the views built in AddHeader, so the header must exist
            // before Bind runs.
            var set = CreateBindingSet();

            // Target properties are named by string, so they must match properties or custom
            // bindings available on InputView.
            set.Bind(_search)
                .For("Hint")
                .To(x => x.T_SearchPlaceholder);

            set.Bind(_search)
                .For("Text")
                .To(x => x.SearchInput);

            // Setting DataContext to C_Filter makes the button's own bindings resolve against that
            // object instead of this view model.
            set.Bind(_filter)
                .For("DataContext")
                .To(x => x.C_Filter);

            set.Apply();

        }

        protected override Expression<Func<ListViewModel, object>> ItemsSource
        {
            get
            {
                return vm => vm.Items;
            }
        }

        /// <summary>
        /// MapFragment returns the same tab layout and pager ids, so both tabs live in one tab
        /// host.
        /// </summary>
        protected override string TabLayoutResourceId => Constants.LOCATION_TABS;
        protected override string ViewPagerResourceId => Constants.LOCATION_PAGER;

        /// <summary>
        /// This fragment is hosted by LocationsOverviewFragment, which in turn sits in the activity
        /// for MainViewModel.
        /// </summary>
        protected override Type FragmentHostViewType
        {
            get
            {
                return typeof(LocationsOverviewFragment);
            }
        }

        protected override Type ActivityHostViewModelType
        {
            get
            {
                return typeof(Core.ViewModels.Common.MainViewModel);
            }
        }

        protected override void AddSelectors()
        {
            // With no list there is nothing to register, so no selector is added.
            if (List == null)

            {
                return;
            }
            List.AddSelector(typeof(LocationItemListView), typeof(LocationResponse));
        }


        protected override void AddHeader(LinearLayout layout)
        {
            // The bar spans the full width and wraps its height. The search input gets zero width
            // and weight 1, so it takes whatever space the filter button leaves.
            var bar = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            bar.SetGravity(GravityFlags.CenterVertical | GravityFlags.Left);
            bar.SetPadding(Dimensions.HalfPadding);
            layout.AddView(bar);

            _search = ViewBuilder.CreateView<InputView>(Context, 0, Dimensions.ButtonHeight);
            bar.AddView(_search);
            _search.SetWeight(1f);
            _filter = ViewBuilder.CreateView<IconButton>(Context, Dimensions.ButtonHeight);

            // The border and corner radius apply only when the button's background is a
            // GradientDrawable. Any other background is left as it is.
            if (_filter.Background is GradientDrawable drawable)
            {
                drawable.SetCornerRadius(Dimensions.CornerRadius);
                drawable.SetStroke(1.DpToPx(), Colors.Border.ToColor());
            }

            _filter.SetMarginLeft(Dimensions.HalfPadding);
            bar.AddView(_filter);
        }
    }
}
