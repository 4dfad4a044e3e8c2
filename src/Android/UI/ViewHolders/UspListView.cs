/*
 * A list row that shows a green check icon next to an HTML line of text, bound from
 * UspListItem.Title. The row container gets side padding. A white, vertically centred inner
 * LinearLayout holds the icon and the text, so the white fill sits inside that padding.
 */
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Android.Utils;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders;

internal class UspListView : BaseViewHolder<UspListItem>
{
    private readonly HtmlTextView _html;

    public UspListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        itemView.SetPadding(Dimensions.HalfPadding, 0);

        // The inner layout carries the white fill, and the outer HalfPadding leaves a strip of the
        // container's own background on each side.
        var background = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        background.SetPadding(Dimensions.HalfPadding, 0);
        background.SetBackgroundColor(Colors.White.ToColor());
        background.SetGravity(GravityFlags.CenterVertical | GravityFlags.Left);
        itemView.AddView(background);
        
        var check = ViewBuilder.CreateView<CheckImageView>(Context, Dimensions.IconSize24);
        // The colour filter tints the check icon dark green.
        check.SetColorFilter(Colors.DarkGreen.ToColor());
        background.AddView(check);
        
        _html = ViewBuilder.CreateView<HtmlTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        _html.SetTextColor(Colors.TextGray.ToColor());
        _html.SetSize(Fonts.P2FontSize);
        _html.SetFont(Fonts.RegularFont.ToFont());
        background.AddView(_html);
    }

    protected override void Bind()
    {
        var set = this.CreateBindingSet<UspListView, UspListItem>();
            
        // Title is bound to HtmlData rather than Text, so the title is passed to the view as HTML.
        set.Bind(_html).For(nameof(_html.HtmlData)).To(x => x.Title);

        set.Apply();
    }
}
