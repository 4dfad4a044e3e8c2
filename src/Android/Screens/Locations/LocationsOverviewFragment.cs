/*
 * Builds the locations screen in code: a coordinator holding the navigation bar, a tab strip and a
 * pager, with a bottom sheet laid over them that shows details of MapViewModel.ClosesLocation.
 * Bind wires the fields created in CreateView to that location, so CreateView has to run before
 * Bind for the bindings to have targets. The Collapsed flag is shared state: it is bound two-way
 * to MapViewModel.Collapsed and drives the sheet's behavior state and where the service note
 * appears. The sheet only shows while a map tab is selected, and its peek height follows the
 * measured height of the location summary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using Freed.Android.Base.Mvx.Converters;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.Common;
using Freed.Core.UI;
using Google.Android.Material.BottomSheet;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Common;
using TorbeZo.Android.Common.ValueConverters;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.Components.Tabs;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Locations;


namespace TorbeZo.Android.Screens.Locations
{
    /// <summary>
    /// Acts as a global layout listener so the peek height can track the summary view. It raises
    /// PropertyChanged so the two-way Collapsed binding can see changes made on this side.
    /// </summary>
    [MvxTabLayoutPresentationAttribute]
    [Register(nameof(LocationsOverviewFragment))]
    internal class LocationsOverviewFragment : BaseMainTabFragment<OverviewViewModel>, ViewTreeObserver.IOnGlobalLayoutListener, INotifyPropertyChanged
    {
        /// <summary>
        /// Shown only while the sheet is expanded; _dragHandler is shown only while it is collapsed
        /// (see SetExpandedValue).
        /// </summary>
        private ImageView _close;
        private View _dragHandler;
        private ClosesLocationView _locationView;
        private BottomSheetBehavior _bottomSheetBehavior;
        private LinearLayout _bottomSheet;
        private LinearLayout _lorryLayout;
        private TextView _serviceNote;
        private TextView _lorryText;
        private TitleView _fuels;
        private ButtonView _report;
        private FuelGrid _fuelsLayout;

        private TitleView _openingHoursTitle;
        private TextView _alwaysOpen;

        private TitleView _acceptedCardsTitle;
        private GroupLayout _acceptedCards;
        private LinearLayout _openingsHourLayout;

        private TitleView _openingShopHoursTitle;
        private HtmlTextView _shopOpeningsHours;

        /// <summary>
        /// Backing flag for Collapsed; every consumer reads it through the property.
        /// </summary>
        private bool _collapsed;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Collapsed
        {
            get
            {
                return _collapsed;
            }
            set
            {
                // Returning early when nothing changed stops a value echoed back by the two-way
                // binding from raising PropertyChanged and re-setting the sheet state again.
                if (_collapsed == value)
                    return;

                _collapsed = value;

                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Collapsed)));

                if (_bottomSheetBehavior != null)
                    _bottomSheetBehavior.State = value ? BottomSheetBehavior.StateCollapsed : BottomSheetBehavior.StateExpanded;

                // The service note appears in exactly one place: inside the location summary when
                // collapsed, and as the separate red line when expanded.
                if (_locationView != null)
                    _locationView.ShowServiceNote = value;

                // Hidden when there is no text or the sheet is collapsed. A note of "x" is
                // therefore gone when collapsed and visible when expanded. This overrides whatever
                // the Visibility binding on the same view last set.
                if (_serviceNote != null)
                    _serviceNote.Visibility = string.IsNullOrEmpty(_serviceNote.Text) || value ? ViewStates.Gone : ViewStates.Visible;
            }
        }

        public List<string> OpeningHours
        {
            set
            {
                // A null or empty list leaves the rows showing what they had before.
                if (value == null || value.Count == 0)
                    return;

                // Entry i goes to row i of the seven rows built in CreateView. For an index past
                // the last row, GetChildAt returns null, so the pattern fails and the entry is
                // skipped. If the list is shorter than seven, the rows after it keep their old
                // text.
                for (var i = 0; i < value.Count; i++)
                    if (_openingsHourLayout?.GetChildAt(i) is OpeningHourView view)
                        view.OpeningHour = value[i];
            }
        }

        public FuelTypeHelper[] Fuels
        {
            set
            {
                // Values that arrive before the grid exists are dropped.
                if (_fuelsLayout == null)
                    return;

                _fuelsLayout.Fuels = value;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Lets the activity ask this fragment which map colour to use.
            if (Context is IAppBaseActivity activity)
                activity.GetMapColor = OnGetMapColor;
        }

        /// <summary>
        /// Top bar colour while collapsed and white while expanded, the same pair SetExpandedValue
        /// uses for the status bar.
        /// </summary>
        private FreedColor OnGetMapColor()
        {
            if (Collapsed)
                return Colors.TopBarColor;

            return Colors.White;
        }

        protected override void CreateView()
        {
            base.CreateView();

            // Without a Content container nothing is built, so every view field stays null; the
            // null checks elsewhere cover that case.
            if (Content == null)
                return;

            var coordinator = new CoordinatorLayout(Context);
            Content.AddView(coordinator);

            var rootLayout = ViewBuilder.CreateView<LinearLayout>(Context);
            rootLayout.Orientation = Orientation.Vertical;
            coordinator.AddView(rootLayout);

            if (NavigationBar != null)
            {
                // The navigation bar is detached from its current parent and put at the top of the
                // vertical root layout. Any exception from this is swallowed so that view creation
                // carries on.
                try
                {
                    ((IViewManager)NavigationBar.Parent).RemoveView(NavigationBar);
                    rootLayout.AddView(NavigationBar);
                }
                catch { }
            }

            var tabs = ViewBuilder.CreateView<CommonTabLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            tabs.OnTabSelectedAction = OnTabSelected;
            tabs.Id = Constants.LOCATION_TABS.Id();
            rootLayout.AddView(tabs);

            var pager = ViewBuilder.CreateView<BaseViewPager>(Context, ViewBuilder.Match);
            pager.Id = Constants.LOCATION_PAGER.Id();
            rootLayout.AddView(pager);

            // Rounds only the top-left and top-right corners by 10 dp. SetExpandedValue later
            // edits this same drawable.
            var backgroundDrawable = new GradientDrawable();
            backgroundDrawable.SetColor(Colors.White.ToColor());
            backgroundDrawable.SetCornerRadii(10.DpToPx(), 10.DpToPx(), 0, 0);

            // Starts hidden and becomes visible only through OnTabSelected or HasClosesLocation.
            // The BottomSheetBehavior set on its layout params is what BottomSheetBehavior.From
            // finds below.
            _bottomSheet = new LinearLayout(Context)
            {
                Orientation = global::Android.Widget.Orientation.Vertical,
                Visibility = ViewStates.Gone,
                Background = backgroundDrawable,
                LayoutParameters = new CoordinatorLayout.LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap)
                {
                    Behavior = new BottomSheetBehavior()
                }
            };

            // Removing before adding keeps a single subscription if this code runs again with the
            // same view.
            _bottomSheet.Click -= OnBottomSheetClick;
            _bottomSheet.Click += OnBottomSheetClick;
            _bottomSheet.SetGravity(GravityFlags.Top | GravityFlags.CenterHorizontal);
            _bottomSheet.SetPadding(Dimensions.Padding, Dimensions.HalfPadding);
            coordinator.AddView(_bottomSheet);

            var dragDrawable = new GradientDrawable();
            dragDrawable.SetCornerRadius(6.DpToPx());
            dragDrawable.SetColor(Colors.DragHandlerColor.ToColor());

            var dragLayout = ViewBuilder.CreateView<RelativeLayout>(Context, ViewBuilder.Match, Dimensions.IconSize24);
            _bottomSheet.AddView(dragLayout);

            _dragHandler = ViewBuilder.CreateView<View>(Context, 40.DpToPx(), 4.DpToPx());
            _dragHandler.Background = dragDrawable;
            dragLayout.AddView(_dragHandler);
            _dragHandler.CenterInParent();

            _close = ViewBuilder.CreateView<CloseImageView>(Context, Dimensions.IconSize24);
            _close.Visibility = ViewStates.Gone;
            _close.Click -= OnCloseClick;
            _close.Click += OnCloseClick;
            dragLayout.AddView(_close);
            _close.AlignToParent(ViewProperties.XAlign.Right, ViewProperties.YAlign.Top);

            _locationView = ViewBuilder.CreateView<ClosesLocationView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            // The summary's global layout callback drives OnGlobalLayout, which sizes the peek
            // height; OnDestroyView removes the listener.
            _locationView.ViewTreeObserver?.AddOnGlobalLayoutListener(this);
            _locationView.SetMarginTop(Dimensions.HalfPadding);
            _bottomSheet.AddView(_locationView);

            _bottomSheetBehavior = BottomSheetBehavior.From(_bottomSheet);
            // A peek height of zero until the summary has been measured. Because the sheet is not
            // hideable, it cannot be swiped fully away.
            _bottomSheetBehavior.PeekHeight = 0;
            _bottomSheetBehavior.Hideable = false;

            // The callback gets this fragment so it can report sheet state changes back to it.
            var callback = new BottomSheetCallBack
            {
                OverviewFragment = this
            };

            _bottomSheetBehavior.AddBottomSheetCallback(callback);
            _bottomSheetBehavior.FitToContents = true;

            _lorryLayout = ViewBuilder.CreateView<LinearLayout>(Context);
            _lorryLayout.SetMarginTop(Dimensions.HalfPadding);
            _lorryLayout.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
            _bottomSheet.AddView(_lorryLayout);

            var lorryImage = ViewBuilder.CreateView<FreedImageView>(Context, Dimensions.IconSize16);
            lorryImage.Image = Images.IconTruck;
            lorryImage.SetMarginRight(5.DpToPx());
            _lorryLayout.AddView(lorryImage);

            _lorryText = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _lorryText.SetTextColor(Colors.DarkGreen.ToColor());
            _lorryText.SetFont(Fonts.RegularFont.ToFont());
            _lorryText.SetSize(Fonts.P1FontSize);
            _lorryLayout.AddView(_lorryText);

            _serviceNote = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _serviceNote.SetTextColor(Colors.TextRed.ToColor());
            _serviceNote.SetMarginTop(Dimensions.HalfPadding);
            _serviceNote.SetFont(Fonts.RegularFont.ToFont());
            _serviceNote.SetSize(Fonts.P1FontSize);
            _bottomSheet.AddView(_serviceNote);

            _fuels = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _fuels.SetMarginTop(Dimensions.Padding);
            _bottomSheet.AddView(_fuels);

            _fuelsLayout = ViewBuilder.CreateView<FuelGrid>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _fuelsLayout.SetMargins(0, Dimensions.HalfPadding);
            _bottomSheet.AddView(_fuelsLayout);

            _openingHoursTitle = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _bottomSheet.AddView(_openingHoursTitle);

            _alwaysOpen = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _alwaysOpen.SetTextColor(Colors.TextGray.ToColor());
            _alwaysOpen.SetFont(Fonts.RegularFont.ToFont());
            _alwaysOpen.SetSize(Fonts.P1FontSize);
            _alwaysOpen.SetMarginBottom(Dimensions.Padding);
            _bottomSheet.AddView(_alwaysOpen);

            _openingsHourLayout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _openingsHourLayout.SetMarginBottom(Dimensions.Padding);
            _openingsHourLayout.Orientation = global::Android.Widget.Orientation.Vertical;
            _bottomSheet.AddView(_openingsHourLayout);

            // Exactly seven rows are built, and they are the only children of this layout that the
            // OpeningHours setter fills.
            for (var i = 0; i < 7; i++)
            {
                var openingHourView = ViewBuilder.CreateView<OpeningHourView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
                _openingsHourLayout.AddView(openingHourView);
            }

            _openingShopHoursTitle = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _bottomSheet.AddView(_openingShopHoursTitle);

            _shopOpeningsHours = ViewBuilder.CreateView<HtmlTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _shopOpeningsHours.SetTextColor(Colors.TextGray.ToColor());
            _shopOpeningsHours.SetFont(Fonts.RegularFont.ToFont());
            _shopOpeningsHours.SetSize(Fonts.P1FontSize);
            _shopOpeningsHours.SetMarginBottom(Dimensions.Padding);
            _bottomSheet.AddView(_shopOpeningsHours);

            _acceptedCardsTitle = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _acceptedCardsTitle.SetPaddingBottom(Dimensions.HalfPadding);
            _bottomSheet.AddView(_acceptedCardsTitle);

            _acceptedCards = ViewBuilder.CreateView<GroupLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _bottomSheet.AddView(_acceptedCards);

            var bottomLayout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _bottomSheet.AddView(bottomLayout);

            _report = ViewBuilder.CreateView<ButtonView>(Context, ViewBuilder.Wrap, ViewBuilder.Wrap);
            bottomLayout.AddView(_report);

            // A zero-height view with weight 1 takes up whatever vertical space is left at the
            // bottom of the sheet.
            var bottomView = ViewBuilder.CreateView<View>(Context, ViewBuilder.Match, 0);
            _bottomSheet.AddView(bottomView);

            bottomView.SetWeight(1);
        }

        /// <summary>
        /// Tapping anywhere on the sheet toggles between collapsed and expanded through the
        /// Collapsed setter.
        /// </summary>
        private void OnBottomSheetClick(object sender, EventArgs e)
        {
            Collapsed = !Collapsed;
        }

        /// <summary>
        /// Only the behavior state changes here; Collapsed and the expanded chrome are not updated
        /// by this method.
        /// </summary>
        private void OnCloseClick(object sender, EventArgs e)
        {
            if (_bottomSheetBehavior == null)
                return;

            _bottomSheetBehavior.State = BottomSheetBehavior.StateCollapsed;
        }

        /// <summary>
        /// Collapsed is updated first, which moves the sheet and the service note. The visual
        /// chrome below is applied only once the close button and drag handle exist.
        /// </summary>
        public void SetExpandedValue(bool expanded)
        {
            Collapsed = !expanded;

            if (_close == null || _dragHandler == null)
                return;

            if (Context is IAppBaseActivity activity)
                activity.SetStatusBarColor(expanded ? Colors.White : Colors.TopBarColor);

            // An expanded sheet gets square top corners; a collapsed one gets the 10 dp rounding
            // back.
            if (_bottomSheet?.Background is GradientDrawable drawable)
                drawable.SetCornerRadii(expanded ? 0 : 10.DpToPx(), expanded ? 0 : 10.DpToPx(), 0, 0);

            _close.Visibility = expanded ? ViewStates.Visible : ViewStates.Gone;
            _dragHandler.Visibility = expanded ? ViewStates.Gone : ViewStates.Visible;
        }
        public override void OnDestroyView()
        {
            // The listener goes with the view; CreateView adds it again to the next one.
            _locationView?.ViewTreeObserver?.RemoveOnGlobalLayoutListener(this);
            base.OnDestroyView();
        }

        public void OnGlobalLayout()
        {
            // A missing summary view counts as height 0.
            var height = _locationView?.MeasuredHeight ?? 0;

            // A height under 10 px is treated as not yet measured and skipped, so the peek stays
            // where it was.
            if (height < 10)
                return;

            if (_bottomSheetBehavior == null)
                return;

            // The peek is the summary height plus the drag row (IconSize24) and the padding above
            // and below it. For example, with a 120 px summary, a 24 px icon row, 16 px Padding
            // and 8 px HalfPadding, the peek would be 168 px. Passing true animates the change.
            _bottomSheetBehavior.SetPeekHeight(height + Dimensions.IconSize24 + Dimensions.Padding + Dimensions.HalfPadding, true);
        }

        private void OnTabSelected(CommonTab tab)
        {
            // The view model is told about the switch before any visibility is decided.
            ViewModel.TabSwitched(tab.Attribute);

            if (_bottomSheet == null)
                return;

            // With no closest location, the sheet's visibility is left as it is.
            if (ViewModel.MapViewModel?.ClosesLocation == null)
                return;

            // The sheet is visible only when the tab's view model is exactly MapViewModel; a
            // subclass compares unequal.
            var isMapView = tab.Attribute?.ViewModel.GetType() == typeof(MapViewModel);

            _bottomSheet.Visibility = isMapView ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// Binding target for MapViewModel.HasClosesLocation. It is ignored before the view exists
        /// and while a tab other than the map is selected, so a new location cannot bring the sheet
        /// up over another tab.
        /// </summary>
        public bool HasClosesLocation
        {
            set
            {
                if (_bottomSheet == null)
                    return;

                if (ViewModel.SelectedTab != null && ViewModel.SelectedTab.GetType() != typeof(MapViewModel))
                    return;

                _bottomSheet.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
            }
        }

        protected override void Bind()
        {
            base.Bind();

            // Every path below goes through MapViewModel.ClosesLocation, mostly through its
            // LocationResponse, so the sheet updates whenever that location object changes.
            var bindingSet = CreateBindingSet();

            bindingSet.Bind(this).For(nameof(HasClosesLocation)).To(x => x.MapViewModel.HasClosesLocation);
            bindingSet.Bind(_locationView).For(nameof(_locationView.Title)).To(x => x.MapViewModel.ClosesLocation.Title);
            bindingSet.Bind(_locationView).For(nameof(_locationView.Name)).To(x => x.MapViewModel.ClosesLocation.Name);
            bindingSet.Bind(_locationView).For(nameof(_locationView.Address)).To(x => x.MapViewModel.ClosesLocation.Address);
            bindingSet.Bind(_locationView).For(nameof(_locationView.ZipAndCity)).To(x => x.MapViewModel.ClosesLocation.ZipAndCity);
            bindingSet.Bind(_locationView).For(nameof(_locationView.ButtonCommand)).To(x => x.MapViewModel.ClosesLocation.Command);
            bindingSet.Bind(_locationView).For(nameof(_locationView.ServiceNote)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.ServiceNote);
            // The truck row is shown or hidden from SemiSupport through VisibilityConverter.
            bindingSet.Bind(_lorryLayout).For(nameof(_lorryLayout.Visibility)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.SemiSupport).WithConversion(new VisibilityConverter());
            bindingSet.Bind(_serviceNote).For(nameof(_serviceNote.Text)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.ServiceNote);
            // The Collapsed setter also writes this view's visibility, so whichever of the two ran
            // last wins.
            bindingSet.Bind(_serviceNote).For(nameof(_serviceNote.Visibility)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.ServiceNote).WithConversion(new StringVisibilityConverter());
            bindingSet.Bind(_lorryText).For(nameof(_lorryText.Text)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.DisplayTruckAccessible);
            bindingSet.Bind(this).For(nameof(Fuels)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.FuelTypes);
            bindingSet.Bind(_fuels).For(nameof(_fuels.Text)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.DisplayFuelTypes);

            // The report button takes the command object as its DataContext rather than binding a
            // command property.
            bindingSet.Bind(_report).For(nameof(_report.DataContext)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.ReportCommand);

            // The opening-hours rows and the "always open" text use opposite converters on
            // AlwaysOpen, so exactly one of them is visible.
            bindingSet.Bind(_openingsHourLayout).For(nameof(_openingsHourLayout.Visibility)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.AlwaysOpen).WithConversion(new InvertedVisibilityConverter());

            bindingSet.Bind(_openingHoursTitle).For(nameof(_openingHoursTitle.Text)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.DisplayOpeningHoursTitle);
            bindingSet.Bind(_alwaysOpen).For(nameof(_alwaysOpen.Text)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.DisplayAlwaysOpen);
            bindingSet.Bind(_alwaysOpen).For(nameof(_alwaysOpen.Visibility)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.AlwaysOpen).WithConversion(new VisibilityConverter());

            bindingSet.Bind(_acceptedCardsTitle).For(nameof(_acceptedCardsTitle.Text)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.DisplayAcceptedCards);
            bindingSet.Bind(_acceptedCards).For(nameof(_acceptedCards.PaymentMethods)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.PaymentMethods);
            // Goes through the OpeningHours setter, which spreads the list over the seven fixed
            // rows.
            bindingSet.Bind(this).For(nameof(OpeningHours)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.OpeningHours);
            bindingSet.Bind(_locationView).For(nameof(_locationView.TitleColor)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.TitleColor);

            bindingSet.Bind(_openingShopHoursTitle).For(nameof(_openingShopHoursTitle.Text)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.DisplayOpeningShopHoursTitle);
            // The shop hours title follows the ShopOpeningHours string through
            // StringVisibilityConverter, while the HTML body below only receives the data.
            bindingSet.Bind(_openingShopHoursTitle).For(nameof(_openingShopHoursTitle.Visibility)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.ShopOpeningHours).WithConversion(new StringVisibilityConverter());
            bindingSet.Bind(_shopOpeningsHours).For(nameof(_shopOpeningsHours.HtmlData)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.ShopOpeningHours);

            // Two-way, so a sheet toggled here updates MapViewModel.Collapsed, and a value set on
            // the view model runs the Collapsed setter.
            bindingSet.Bind(this).For(nameof(Collapsed)).To(x => x.MapViewModel.Collapsed).TwoWay();
            bindingSet.Bind(_locationView).For(nameof(_locationView.FavoriteCommand)).To(x => x.MapViewModel.ClosesLocation.LocationResponse.FavoriteCommand);

            // None of the bindings above take effect until Apply is called.
            bindingSet.Apply();
        }
    }
}
