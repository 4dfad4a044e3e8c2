/*
 * Builds an expandable card for one location. The always-visible part has a header row with a
 * chevron, title, favorite icon, address lines, fuel-type chips and a navigate button. Below it
 * sits a detail section that starts hidden. The constructor creates the whole view tree once;
 * after that, setter-only properties push values from a binding layer straight into the child
 * views and toggle their visibility. The fuel chips are handed to the base class as HideView and
 * the detail section as ShowView, and the Collapsed override keeps the chevron icon in step with
 * the collapsed state.
 */
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.UI;
using global::Android.Widget;
using Java.Lang;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Components
{
    /// <summary>
    /// Every child view is created in the constructor and never replaced, so each property setter
    /// only changes the text, image, data or visibility of views that already exist.
    /// </summary>
    internal class LocationView : ExpandableCardView
    {
        private readonly TitleView _title;
        private readonly IconButton _favorite;
        private readonly InfoTextView _address;
        private readonly InfoTextView _place;
        private readonly FreedImageView _chevron;
        /// <summary>
        /// Compact fuel-type chips in the always-visible part; the same view is also assigned to
        /// the base class as HideView.
        /// </summary>
        private readonly GroupLayout _fuelGroup;
        private readonly ButtonView _navigateButton;
        private readonly LinearLayout _lorryLayout;
        private readonly TextView _serviceNote;
        /// <summary>
        /// Vertical container for every detail row; it starts Gone and is assigned to the base
        /// class as ShowView.
        /// </summary>
        private readonly LinearLayout _collapseLayout;
        private readonly TextView _lorryText;
        private readonly TitleView _fuels;
        private readonly ButtonView _report;
        private readonly FuelGrid _fuelsLayout;
        private readonly TitleView _openingHoursTitle;
        private readonly TitleView _openingShopHoursTitle;
        private readonly HtmlTextView _shopOpeningsHours;
        private readonly TextView _alwaysOpen;
        private readonly TitleView _acceptedCardsTitle;
        private readonly GroupLayout _acceptedCards;
        /// <summary>
        /// Holds the seven OpeningHourView rows built in the constructor, which OpeningHours fills
        /// by position.
        /// </summary>
        private readonly LinearLayout _openingsHourLayout;

        public LocationView(global::Android.Content.Context context) : base(context)
        {
            // With elevation 0 the card draws flat, and only Radius shapes its outline.
            Elevation = 0;
            Radius = Dimensions.CornerRadius;
            
            // Root row; a LinearLayout is horizontal by default, so the chevron sits to the left
            // of the info column.
            var baseLayout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            baseLayout.SetPadding(Dimensions.HalfPadding, Dimensions.HalfPadding / 2);
            AddView(baseLayout);
            
            _chevron = ViewBuilder.CreateView<FreedImageView>(Context, Dimensions.IconSize24);
            _chevron.SetMarginRight(Dimensions.HalfPadding);
            _chevron.SetColorFilter(TorbeZo.Core.UI.Colors.DarkGreen.ToColor());
            // Starts as the down chevron to match the detail section, which is created Gone; the
            // Collapsed setter swaps the icon afterwards.
            _chevron.Image = Images.IconChevronDown;
            baseLayout.AddView(_chevron);
            
            var infoLayout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            infoLayout.Orientation = Orientation.Vertical;
            baseLayout.AddView(infoLayout);
            
            var titleLayout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            titleLayout.SetGravity(global::Android.Views.GravityFlags.CenterVertical | global::Android.Views.GravityFlags.Left);
            infoLayout.AddView(titleLayout);
            
            _title = ViewBuilder.CreateView<TitleView>(Context, 0, ViewBuilder.Wrap);
            _title.SetTextColor(Colors.DarkGreen.ToColor());
            titleLayout.AddView(_title);
            // A width of 0 with weight 1 makes the title take all the width left in the row, which
            // keeps the favorite icon pinned at the right end.
            _title.SetWeight(1);
            
            _favorite = ViewBuilder.CreateView<IconButton>(Context, Dimensions.IconSize24);
            titleLayout.AddView(_favorite);
            
            _address = ViewBuilder.CreateView<InfoTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _address.SetTextColor(TorbeZo.Core.UI.Colors.TextGray.ToColor());
            infoLayout.AddView(_address);
            
            _place = ViewBuilder.CreateView<InfoTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _place.SetTextColor(TorbeZo.Core.UI.Colors.TextGray.ToColor());
            infoLayout.AddView(_place);
            
            var fuelSystemLayout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            fuelSystemLayout.SetMargins(0, Dimensions.HalfPadding);
            infoLayout.AddView(fuelSystemLayout);
            
            _fuelGroup = ViewBuilder.CreateView<GroupLayout>(Context, 0, ViewBuilder.Wrap);
            fuelSystemLayout.AddView(_fuelGroup);
            // Same 0-width and weight 1 pattern: the chips fill the row while the navigate button
            // keeps its wrapped width at the right.
            _fuelGroup.SetWeight(1);
            
            HideView = _fuelGroup;

            _navigateButton = ViewBuilder.CreateView<ButtonView>(Context, ViewBuilder.Wrap, ViewBuilder.Wrap);
            fuelSystemLayout.AddView(_navigateButton);
            
            _collapseLayout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            // Hidden at start; together with the down chevron this is the initial collapsed look.
            _collapseLayout.Visibility = global::Android.Views.ViewStates.Gone;
            _collapseLayout.Orientation = Orientation.Vertical;
            infoLayout.AddView(_collapseLayout);
            
            ShowView = _collapseLayout;
            
            //--- lorry layout
            _lorryLayout = ViewBuilder.CreateView<LinearLayout>(Context);
            // Truck icon and text row; SemiSupport shows or removes the whole row at once.
            _lorryLayout.SetGravity(global::Android.Views.GravityFlags.CenterVertical | global::Android.Views.GravityFlags.Left);
            _collapseLayout.AddView(_lorryLayout);

            var lorryImage = ViewBuilder.CreateView<FreedImageView>(Context, Dimensions.IconSize16);
            lorryImage.Image = Images.IconTruck;
            lorryImage.SetMarginRight(5.DpToPx());
            _lorryLayout.AddView(lorryImage);

            _lorryText = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _lorryText.SetTextColor(Colors.DarkGreen.ToColor());
            _lorryText.SetFont(TorbeZo.Core.UI.Fonts.RegularFont.ToFont());
            _lorryText.SetSize(TorbeZo.Core.UI.Fonts.P1FontSize);
            _lorryLayout.AddView(_lorryText);
            
            //--- Service note
            _serviceNote = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            // Red text; the ServiceNote setter hides it whenever there is no note.
            _serviceNote.SetTextColor(Colors.TextRed.ToColor());
            _serviceNote.SetFont(TorbeZo.Core.UI.Fonts.RegularFont.ToFont());
            _serviceNote.SetSize(TorbeZo.Core.UI.Fonts.P1FontSize);
            _collapseLayout.AddView(_serviceNote);
            
            //--- Medlemspriser
            _fuels = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _fuels.SetMarginTop(Dimensions.Padding);
            _collapseLayout.AddView(_fuels);
            
            // Full fuel grid in the detail section, filled through Fuels, while FuelsTypes fills
            // the compact chips in the header.
            _fuelsLayout = ViewBuilder.CreateView<FuelGrid>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _fuelsLayout.SetMargins(0, Dimensions.HalfPadding);
            _collapseLayout.AddView(_fuelsLayout);
            
            _openingHoursTitle = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _collapseLayout.AddView(_openingHoursTitle);
            
            // Shown in place of the per-row opening hours when AlwaysOpen is true.
            _alwaysOpen = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _alwaysOpen.SetTextColor(TorbeZo.Core.UI.Colors.TextGray.ToColor());
            _alwaysOpen.SetFont(TorbeZo.Core.UI.Fonts.RegularFont.ToFont());
            _alwaysOpen.SetSize(TorbeZo.Core.UI.Fonts.P1FontSize);
            _alwaysOpen.SetMarginBottom(Dimensions.Padding);
            _collapseLayout.AddView(_alwaysOpen);
            
            _openingsHourLayout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _openingsHourLayout.SetMarginBottom(Dimensions.Padding);
            _openingsHourLayout.Orientation = Orientation.Vertical;
            _collapseLayout.AddView(_openingsHourLayout);

            // Seven rows are prebuilt here so that OpeningHours can write into them by index
            // without ever adding or removing views.
            for (var i = 0; i < 7; i++)
            {
                var openingHourView = ViewBuilder.CreateView<OpeningHourView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
                _openingsHourLayout.AddView(openingHourView);
            }

            _openingShopHoursTitle = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _collapseLayout.AddView(_openingShopHoursTitle);
            
            // Receives markup through HtmlData in the ShopOpeningsHours setter.
            _shopOpeningsHours = ViewBuilder.CreateView<HtmlTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _shopOpeningsHours.SetTextColor(TorbeZo.Core.UI.Colors.TextGray.ToColor());
            _shopOpeningsHours.SetFont(TorbeZo.Core.UI.Fonts.RegularFont.ToFont());
            _shopOpeningsHours.SetSize(TorbeZo.Core.UI.Fonts.P1FontSize);
            _shopOpeningsHours.SetMarginBottom(Dimensions.Padding);
            _collapseLayout.AddView(_shopOpeningsHours);
            
            _acceptedCardsTitle = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _acceptedCardsTitle.SetPaddingBottom(Dimensions.HalfPadding);
            _collapseLayout.AddView(_acceptedCardsTitle);

            _acceptedCards = ViewBuilder.CreateView<GroupLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _collapseLayout.AddView(_acceptedCards);
            
            // Report button at the bottom of the detail section; its command arrives through
            // ReportCommand.
            _report = ViewBuilder.CreateView<ButtonView>(Context, ViewBuilder.Wrap, ViewBuilder.Wrap);
            _collapseLayout.AddView(_report);
        }

        //--- Report Button
        public Freed.Core.Commands.FreedCommand ReportCommand
        {
            // These setter-only properties give each button its action by assigning the command to
            // the button's DataContext.
            set { _report.DataContext = value; }
        }
        
        public Freed.Core.Commands.FreedCommand FavoriteCommand
        {
            set { _favorite.DataContext = value; }
        }
        
        public Freed.Core.Commands.FreedCommand NavigateCommand
        {
            set => _navigateButton.DataContext = value;
        }

        public string ShopOpeningsHours
        {
            set
            {
                // The title follows the value: null or "" hides the shop-hours title, while the
                // HTML view is given the value as is.
                _shopOpeningsHours.HtmlData = value;
                _openingShopHoursTitle.Visibility = string.IsNullOrEmpty(value) ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible;
            }
        }
        
        public string DisplayOpeningShopHoursTitle
        {
            set => _openingShopHoursTitle.Text = value;
        }
        
        public Core.SAL.Responses.CMS.FilterDataResponse[] PaymentMethods
        {
            set => _acceptedCards.PaymentMethods = value;
        }
        
        public string DisplayAcceptedCards
        {
            set => _acceptedCardsTitle.Text = value;
        }
        
        public string DisplayAlwaysOpen
        {
            set => _alwaysOpen.Text = value;
        }
        
        public Core.BL.Helpers.FuelTypeHelper[] FuelsTypes
        {
            // Feeds the compact header chips; Fuels further down feeds the detail grid instead.
            set => _fuelGroup.Fuels = value;
        }

        public string DisplayZipCodeAndCity
        {
            set => _place.Text = value;
        }

        public string DisplayAddress
        {
            set => _address.Text = value;
        }
        
        public string DisplayTitle
        {
            set => _title.Text = value;
        }

        public string DisplayFuelTypes
        {
            set => _fuels.Text = value;
        }

        public string DisplayTruckAccessible
        {
            set => _lorryText.Text = value;
        }

        public bool SemiSupport
        {
            // False uses Gone rather than Invisible, so the truck row leaves no empty space in the
            // detail section.
            set => _lorryLayout.Visibility = value ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
        }
        
        public string DisplayOpeningHoursTitle
        {
            set => _openingHoursTitle.Text = value;
        }

        public bool AlwaysOpen
        {
            set
            {
                // The two views are mutually exclusive: true shows the always-open text and hides
                // the hour rows, and false does the opposite.
                _alwaysOpen.Visibility = value ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;
                _openingsHourLayout.Visibility = value ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible;
            }
        }
        
        public FreedColor TitleColor
        {
            // Replaces the DarkGreen colour set on the title in the constructor.
            set => _title.SetTextColor(value.ToColor());
        }

        public override bool Collapsed
        {
            get => base.Collapsed;
            set
            {
                // The base state is set first, then the icon follows it: collapsed (true) shows
                // the down chevron and expanded shows the up chevron.
                base.Collapsed = value;
                _chevron.Image = value ? Images.IconChevronDown : Images.IconChevronUp;
            }
        }

        public string ServiceNote
        {
            set
            {
                _serviceNote.Text = value;
                // Null or empty text makes the view Gone, so no blank red line takes up space.
                _serviceNote.Visibility = string.IsNullOrEmpty(value) ? global::Android.Views.ViewStates.Gone : global::Android.Views.ViewStates.Visible;
            }
        }

        public List<string> OpeningHours
        {
            set
            {
                // A null or empty list leaves whatever the rows showed before untouched.
                if (value is null || value.Count == 0)
                    return;
                
                // Entry i goes to row i. With 5 entries, rows 0 to 4 update and rows 5 and 6 keep
                // their earlier text. With 9 entries, GetChildAt returns null for indexes 7 and 8,
                // the type test fails, and those entries are skipped.
                for (var i = 0; i < value.Count; i++) 
                    if (_openingsHourLayout.GetChildAt(i) is OpeningHourView openingHourView)
                        openingHourView.OpeningHour = value[i];
            }
        }
        
        public Core.BL.Helpers.FuelTypeHelper[] Fuels
        {
            set => _fuelsLayout.Fuels = value;
        }
    }
}
