/*
 * Draws a menu entry as a row holding an icon, a title and an optional value text, followed by a
 * 1dp divider, and binds all three to a MenuItem. The outer item view is set to vertical so the
 * row and the divider stack. Inside the row, the title takes the width left between the IconSize30
 * icon and the content-sized info text.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.Common.ValueConverters;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using MvvmCross.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class MenuListView : BaseViewHolder<MenuItem>
    {
        private readonly FreedImageView _icon;
        private readonly TitleView _title;
        private readonly InfoTextView _info;

        public MenuListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            (itemView as global::Android.Widget.LinearLayout).Orientation = Orientation.Vertical;
            itemView.SetPadding(Dimensions.Padding, 0);
            var listItem = ViewBuilder.CreateView<global::Android.Widget.LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            listItem.SetGravity(GravityFlags.CenterVertical);
            listItem.SetPadding(0, Dimensions.HalfPadding);
            itemView.AddView(listItem);

            _icon = ViewBuilder.CreateView<FreedImageView>(Context, Dimensions.IconSize30);
            _icon.SetMarginRight(Dimensions.Padding);
            listItem.AddView(_icon);

            // A width of 0 plus weight 1 makes the title take up the leftover width, which pushes
            // the info text to the right edge.
            _title = ViewBuilder.CreateView<TitleView>(Context, 0, ViewBuilder.Wrap);
            listItem.AddView(_title);
            _title.SetWeight(1);

            _info = ViewBuilder.CreateView<InfoTextView>(Context, ViewBuilder.Wrap);
            listItem.AddView(_info);

            var divider = ViewBuilder.CreateView<DividerView>(Context, ViewBuilder.Match, 1.DpToPx());
            itemView.AddView(divider);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<MenuListView, MenuItem>();
            set.Bind(_icon).For(v => v.Image).To(x => x.Icon);
            set.Bind(_title).For(v => v.Text).To(x => x.Title);
            set.Bind(_info).For(v => v.Text).To(x => x.Value);
            // The same Value feeds both the info text and, through StringVisibilityConverter, the
            // view's visibility. Value alone therefore decides whether the info text is shown.
            set.Bind(_info).For("Visibility").To(x => x.Value).WithConversion(new StringVisibilityConverter());
            set.Apply();
        }
    }
}
