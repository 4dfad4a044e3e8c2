/*
 * Defines the map tab of the locations screen, shown in the same tab pager as the list tab.
 * CreateView stacks a LocationMapView and a top search bar in a RelativeLayout; the bar holds a
 * tappable placeholder and a filter button. Bind wires the placeholder, filter and map to
 * MapViewModel, including markers, current and searched locations, and a tap command. It also
 * wires HasClosesLocation, which reserves space at the bottom of the map. Bind relies on the
 * fields set in CreateView.
 */
using System;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.UI.ViewProperties;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Locations;

namespace TorbeZo.Android.Screens.Locations
{
    [MvxTabLayoutPresentation]
    [Register(nameof(MapFragment))]
    internal class MapFragment : AppBaseTabFragment<MapViewModel>
    {
		/// <summary>
		/// These are assigned in CreateView and used by Bind and by the HasClosesLocation setter.
		/// </summary>
		LocationPlaceHolderView _searchlayout;
        IconButton _filter;

        LocationMapView _map;

        protected override string TabLayoutResourceId => Constants.LOCATION_TABS;
        protected override string ViewPagerResourceId => Constants.LOCATION_PAGER;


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

        protected override void CreateView()
        {
            base.CreateView();

            // If the base built no Content, nothing is created and all three fields stay null.
            if (Content == null) return;

            // The bar is added after the map in a RelativeLayout, so it draws over the map and is
            // pinned to the top centre.
            var mapLayout = ViewBuilder.CreateView<RelativeLayout>(Context);
            Content.AddView(mapLayout);

            _map = ViewBuilder.CreateView<LocationMapView>(Context);
            mapLayout.AddView(_map);

            var bar = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            bar.SetGravity(GravityFlags.CenterVertical | GravityFlags.Left);
            bar.SetPadding(Dimensions.HalfPadding);
            mapLayout.AddView(bar);

            bar.AlignToParent(XAlign.Center, YAlign.Top);

            // Zero width with weight 1 lets the placeholder fill the row beside the fixed-size
            // filter button.
            _searchlayout = ViewBuilder.CreateView<LocationPlaceHolderView>(Context, 0, ViewBuilder.Wrap);
            // Removing the handler before adding it keeps a single subscription even if this code
            // runs again on the same view.
            _searchlayout.Click -= OnSearchClick;
            _searchlayout.Click += OnSearchClick;
            bar.AddView(_searchlayout);
            _searchlayout.SetWeight(1f);
            _filter = ViewBuilder.CreateView<IconButton>(Context, Dimensions.ButtonHeight);

            if (_filter.Background is GradientDrawable drawable)
            {
                drawable.SetCornerRadius(Dimensions.CornerRadius);
                drawable.SetStroke(1.DpToPx(), Colors.Border.ToColor());
            }

            _filter.SetMarginLeft(Dimensions.HalfPadding);
            bar.AddView(_filter);
        }

        /// <summary>
        /// A click on the placeholder runs C_Search when it is set. This is separate from
        /// ButtonCommand, which is bound to LocationSectionItem.SearchCommand.
        /// </summary>
        private void OnSearchClick(object sender, System.EventArgs e)
        {
            ViewModel.C_Search?.Execute();
        }

        protected override void Bind()
        {
            base.Bind();

            var set = CreateBindingSet();

            set.Bind(_searchlayout)
                .For("Placeholder")
                .To(x => x.LocationSectionItem.Placeholder);

            set.Bind(_searchlayout)
                .For("ButtonCommand")
                .To(x => x.LocationSectionItem.SearchCommand);

            set.Bind(_filter)
                .For("DataContext")
                .To(x => x.C_Filter);

            // Markers come from the same Items collection the view model exposes. Taps on the map
            // go to C_ItemTapped.
            set.Bind(_map)
                .For("Markers")
                .To(x => x.Items);

            set.Bind(_map)
                .For("CurrentLocation")
                .To(x => x.CurrentLocation);

            set.Bind(_map)
                .For("SearchedLocation")
                .To(x => x.SearchedLocation);

            set.Bind(_map)
                .For("TappedCommand")
                .To(x => x.C_ItemTapped);

            // Binding to this fragment sends HasClosesLocation changes into the setter below.
            set.Bind(this)
                .For(nameof(HasClosesLocation))
                .To(x => x.HasClosesLocation);

            set.Apply();
        }

        /// <summary>
        /// This write-only binding target gives the map 150 dp of bottom padding when true and none
        /// when false. It uses _map, so it depends on CreateView having built the map.
        /// </summary>
        public bool HasClosesLocation
        {
            set
            {
                _map.SetPaddingBottom(value ? 150.DpToPx() : 0);
            }

        }
    }
}
