/*
 * Generic list row for any BaseSectionItem. It places a SectionPlaceholderView across the full row
 * width and binds the item's Title, Placeholder and Command to it. The view is kept in the
 * protected Layout field, so derived rows can reach the same view.
 */
using Android.Views;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Core.BL.Sections.Contracts;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders;

internal class BaseSectionView<TSectionItem> :
    BaseViewHolder<TSectionItem> where TSectionItem : BaseSectionItem
{
    protected readonly SectionPlaceholderView Layout;
    public BaseSectionView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        // Horizontal padding is the full Padding, and vertical padding is half of HalfPadding.
        itemView.SetPadding(Dimensions.Padding, Dimensions.HalfPadding / 2);
        Layout = ViewBuilder.CreateView<SectionPlaceholderView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        itemView.AddView(Layout);
    }

    protected override void Bind()
    {
        var set = this.CreateBindingSet<BaseSectionView<TSectionItem>, TSectionItem>();

        set.Bind(Layout).For(nameof(Layout.Title)).To(x => x.Title);

        set.Bind(Layout).For(nameof(Layout.Placeholder)).To(x => x.Placeholder);

        // The item's general Command is bound to the view's ClearCommand.
        set.Bind(Layout).For(nameof(Layout.ClearCommand)).To(x => x.Command);

        set.Apply();
    }

}
