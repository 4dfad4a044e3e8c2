/*
 * Builds and binds one row of a permission list: an icon, a title above a smaller info line, and
 * an open-settings icon at the end, with a divider underneath. The constructor lays out the views
 * once and keeps references to the three that change. Bind connects them to the
 * PermissionListItem's Icon, Title and SubTitle.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Lists.Mvx;
using Freed.Android.Utils;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;
using static Freed.Android.UI.ViewBuilder;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class PermissionListView : BaseViewHolder<PermissionListItem>
    {
        readonly FreedImageView _icon;
        readonly TitleView _title;
        readonly InfoTextView _info;

        public PermissionListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // The item view must be a LinearLayout, because the as-cast result is used directly.
            // Vertical orientation stacks the row above the divider that is added last.
            itemView.SetPadding(Dimensions.Padding, 0);
            (itemView as LinearLayout).Orientation = Orientation.Vertical;

            // A LinearLayout is horizontal by default, so the icon, the text column and the
            // settings icon sit side by side, centred vertically.
            var row = CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            row.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
            row.SetPadding(0, Dimensions.HalfPadding);
            itemView.AddView(row);

            _icon = CreateView<FreedImageView>(Context, Dimensions.IconSize30);
            _icon.SetMarginRight(Dimensions.Padding);
            row.AddView(_icon);

            // The column is created with zero width, so its width comes from the weight of 1 set
            // once it is in the row, filling the space between the two icons.
            var textLayout = CreateView<LinearLayout>(Context, 0, ViewBuilder.Wrap);
            textLayout.Orientation = Orientation.Vertical;
            row.AddView(textLayout);
            textLayout.SetWeight(1f);

            _title = CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            textLayout.AddView(_title);

            _info = CreateView<InfoTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _info.SetSize(Fonts.P4FontSize);
            textLayout.AddView(_info);

            // right icon
            var openSettingsIcon = CreateView<OpenSettingsImageView>(Context, Dimensions.IconSize24);
            // The settings icon has no binding, so it looks the same whatever item the row shows.
            openSettingsIcon.SetMarginLeft(Dimensions.HalfPadding);
            row.AddView(openSettingsIcon);

            var divider = CreateView<DividerView>(Context);
            itemView.AddView(divider);
        }

        protected override void Bind()
        {
            // The bindings declared on the set take effect only when Apply is called at the end.
            var set = this.CreateBindingSet<PermissionListView, PermissionListItem>();
            set.Bind(_icon).For("Image").To(x => x.Icon);
            set.Bind(_title).For("Text").To(x => x.Title);
            set.Bind(_info).For("Text").To(x => x.SubTitle);
            set.Apply();
        }
    }
}
