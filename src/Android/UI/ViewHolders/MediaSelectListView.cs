/*
 * Shows a titled horizontal strip of media cells for a MediaSelectListItem. The nested
 * HorizontalListView picks a holder for each item type. Because of this, the Items collection can
 * mix picked media with the add tile, and each gets its own kind of cell.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Lists;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using MvvmCross.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class MediaSelectListView : BaseViewHolder<MediaSelectListItem>
    {
        private readonly TitleView _title;
        private readonly HorizontalListView _list;

        public MediaSelectListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            (itemView as global::Android.Widget.LinearLayout).Orientation = Orientation.Vertical;
            itemView.SetPadding(Dimensions.Padding, 0);
            _title = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _title.SetMarginBottom(4.DpToPx());
            itemView.AddView(_title);
            // The list is 60dp tall, the same height that both cell holders give their items.
            _list = ViewBuilder.CreateView<HorizontalListView>(Context, ViewBuilder.Match, 60.DpToPx());
            _list.AddSelector(typeof(MediaItemListView), typeof(MediaSelectItem));
            _list.AddSelector(typeof(MediaSelectAddListView), typeof(MediaSelectAddListItem));
            // Passes this holder's binding context on to the nested list.
            _list.BindingContext = BindingContext;
            itemView.AddView(_list);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<MediaSelectListView, MediaSelectListItem>();
            set.Bind(_title).For(v => v.Text).To(x => x.Title);
            // ItemsSource is bound by its string name, so the target property is resolved only at
            // run time.
            set.Bind(_list).For("ItemsSource").To(m => m.Items);
            set.Apply();
        }
    }
}
