/*
 * Shows a collapsible row: a title with a chevron icon, and HTML text that an ExpandableCardView
 * shows or hides. The constructor builds a white container, the card, a header row (title plus
 * icon) and the HTML view, which starts hidden. Bind keeps the card's Collapsed state in sync with
 * the item both ways. It also feeds the same value to this holder's Collapsed setter, which swaps
 * the chevron. The subclass differs only by giving its white container rounded corners.
 */
using Android.Graphics.Drawables;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Android.Utils;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders
{
    /// <summary>
    /// Variant for the final row, switching on corner rounding through ShowCorners.
    /// </summary>
    internal class LastCollapseListView : CollapseListView
    {
        /// <summary>
        /// The base constructor reads this property, so it has to return a constant and must not
        /// depend on subclass fields, which are not set yet at that point.
        /// </summary>
        protected override bool ShowCorners => true;

        public LastCollapseListView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
        }
    }

    internal class CollapseListView : BaseViewHolder<CollapseListItem>
    {
        private readonly ExpandableCardView _card;
        private readonly HtmlTextView _html;
        private readonly TitleView _title;
        private readonly FreedImageView _icon;

        protected virtual bool ShowCorners => false;

        public CollapseListView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            itemView.SetPadding(Dimensions.HalfPadding, 0);

            var drawable = new GradientDrawable();
            drawable.SetColor(Colors.White.ToColor());

            // Only the last two of the four radii are non-zero, so just one side of the container
            // is rounded.
            if (ShowCorners)
                drawable.SetCornerRadii(0, 0, Dimensions.CornerRadius, Dimensions.CornerRadius);

            var main = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            main.SetPadding(Dimensions.HalfPadding, Dimensions.HalfPadding, Dimensions.HalfPadding, Dimensions.HalfPadding);
            main.Background = drawable;

            itemView.AddView(main);

            _card = ViewBuilder.CreateView<ExpandableCardView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            // Elevation and background are cleared so the card draws no shadow or surface of its
            // own over the white container.
            _card.Elevation = 0;
            _card.Background = null;

            main.AddView(_card);

            var cardContentLayout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            cardContentLayout.Orientation = Orientation.Vertical;

            _card.AddView(cardContentLayout);

            var top = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            top.SetGravity(global::Android.Views.GravityFlags.Left | global::Android.Views.GravityFlags.CenterVertical);

            cardContentLayout.AddView(top);

            // A width of 0 combined with weight 1 makes the title take up whatever width the icon
            // leaves.
            _title = ViewBuilder.CreateView<TitleView>(Context, 0, ViewBuilder.Wrap);

            top.AddView(_title);
            _title.SetWeight(1);

            _icon = ViewBuilder.CreateView<FreedImageView>(Context, Dimensions.IconSize24);
            _icon.SetColorFilter(Colors.Black.ToColor());

            top.AddView(_icon);

            _html = ViewBuilder.CreateView<HtmlTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _html.SetTextColor(Colors.TextGray.ToColor());
            _html.SetSize(Fonts.P2FontSize);
            _html.SetFont(Fonts.RegularFont.ToFont());
            // The HTML body starts Gone, so a freshly built row shows only the header until the
            // card expands it.
            _html.Visibility = global::Android.Views.ViewStates.Gone;
            _html.SetMarginTop(Dimensions.HalfPadding);

            cardContentLayout.AddView(_html);

            // The card is given _html as the view it shows or hides.
            _card.ShowView = _html;
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<CollapseListView, CollapseListItem>();
            set.Bind(_title).For("Text").To(x => x.Title);
            set.Bind(_html).For("HtmlData").To(x => x.Text);
            // The one-way binding to this holder's Collapsed setter keeps the chevron in step with
            // the item.
            set.Bind(this).For("Collapsed").To(x => x.Collapsed);
            // TwoWay lets a toggle on the card update the item's Collapsed. When the item reports
            // the change, the binding above updates the icon.
            set.Bind(_card).For("Collapsed").To(x => x.Collapsed).TwoWay();
            set.Apply();
        }

        /// <summary>
        /// true (collapsed) shows the down chevron; false shows the up chevron.
        /// </summary>
        public bool Collapsed { set => _icon.Image = value ? TorbeZo.Core.UI.Images.IconChevronDown : TorbeZo.Core.UI.Images.IconChevronUp; }
    }
}
