/*
 * Builds a generic tappable row: the vertical item view holds a horizontal row with a stretching
 * title and a trailing chevron, then a divider underneath. The constructor builds the view tree
 * once, and Bind later links the title text to the item through an MvvmCross binding set, so a
 * subclass whose item type implements IListItem gets the whole row without code of its own.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.BL.Contracts;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders
{
    class BaseListView<TListItemType> : BaseViewHolder<TListItemType> where TListItemType : IListItem
    {
        #region Fields

        private readonly TextView _title;
        #endregion

        #region Constructors

        public BaseListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            (itemView as LinearLayout).Orientation = Orientation.Vertical;

            var container = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.SetGravity(GravityFlags.CenterVertical);
            container.SetPadding(Dimensions.Padding, Dimensions.HalfPadding);
            itemView.AddView(container);

            // Width 0 combined with the weight of 1 set below lets the title take all the
            // horizontal space the chevron leaves, which keeps the arrow at the right edge.
            _title = ViewBuilder.CreateView<TextView>(Context, 0, ViewBuilder.Wrap);
            _title.SetTextColor(Colors.Black.ToColor());
            _title.SetSize(Fonts.P1FontSize);
            _title.SetFont(Fonts.RegularFont.ToFont());
            container.AddView(_title);
            _title.SetWeight(1);

            var arrow = ViewBuilder.CreateView<ChevronRightView>(Context, Dimensions.IconSize24);
            container.AddView(arrow);

            var divider = ViewBuilder.CreateView<DividerView>(Context);
            itemView.AddView(divider);
        }
        #endregion

        #region Protected Methods

        protected override void Bind()
        {
            // The binding source is typed as IListItem, not TListItemType, so only members the
            // interface declares, such as Title, can be bound here.
            var set = this.CreateBindingSet<BaseListView<TListItemType>, IListItem>();
            set.Bind(_title).For(v => v.Text).To(x => x.Title);
            set.Apply();
        }
        #endregion
    }
}
