/*
 * Shows a tappable-looking row: a remote icon, a title and a right chevron, followed by a divider.
 * The outer view is stacked vertically so the divider sits under the horizontal content row. Bind
 * loads the icon from the item's IconUrl and sets the title text.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Android.Utils;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.BL.Contracts;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class IconListView : BaseViewHolder<IIconListItem>
    {
        private readonly GlideImageView _image;
        private readonly TextView _title;

        public IconListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            (itemView as LinearLayout).Orientation = Orientation.Vertical;

            // This inner horizontal layout holds the icon, title and chevron. It is padded so its
            // contents are inset, while the divider below is not.
            var Layout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            Layout.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
            Layout.SetPadding(Dimensions.Padding, Dimensions.HalfPadding);

            itemView.AddView(Layout);

            // The icon is a fixed IconSize26 square, with a right margin separating it from the
            // title.
            _image = ViewBuilder.CreateView<GlideImageView>(Context, Dimensions.IconSize26);
            _image.SetMarginRight(Dimensions.HalfPadding);
            Layout.AddView(_image);

            // A width of 0 plus weight 1 (set below) stretches the title across the space between
            // the icon and the chevron.
            _title = ViewBuilder.CreateView<TextView>(Context, 0, ViewBuilder.Wrap);
            _title.SetTextColor(Colors.Black.ToColor());
            _title.SetSize(Fonts.P1FontSize);
            _title.SetFont(Fonts.RegularFont.ToFont());

            Layout.AddView(_title);
            _title.SetWeight(1);

            var arrow = ViewBuilder.CreateView<ChevronRightView>(Context, Dimensions.IconSize24);
            Layout.AddView(arrow);

            // The divider is added to the outer vertical view rather than the inner layout, so it
            // runs beneath the whole row.
            var line = ViewBuilder.CreateView<DividerView>(Context);
            itemView.AddView(line);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<IconListView, IIconListItem>();
            // The image view takes a URL through its Url property and loads the picture itself.
            set.Bind(_image).For("Url").To(x => x.IconUrl);
            set.Bind(_title).For("Text").To(x => x.Title);
            set.Apply();
        }
    }
}
