/*
 * A list row with one full-width title in H2 size, bound to TitleListItem.Title.
 */
using Android.Views;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.UI;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.Utils;

namespace TorbeZo.Android.UI.ViewHolders;

internal class TitleListView : BaseViewHolder<TitleListItem>
{
    /// <summary>
    /// Protected so that subclasses can restyle this same title after the base constructor has
    /// built it, as the subtitle rows do with size and colour.
    /// </summary>
    protected readonly TitleView Title;
    
    public TitleListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        // Only the sides are padded, so rows of this type have no vertical spacing of their own.
        itemView.SetPadding(Dimensions.Padding, 0);
        
        Title = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        Title.SetSize(Fonts.H2FontSize);
        itemView.AddView(Title);
    }

    protected override void Bind()
    {
        var set = this.CreateBindingSet<TitleListView, TitleListItem>();
            
        set.Bind(Title).For(nameof(Title.Text)).To(vm => vm.Title);

        set.Apply();
    }
}
