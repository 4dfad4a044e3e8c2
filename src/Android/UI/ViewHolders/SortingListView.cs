/*
 * A list row that shows one sorting option's title and restyles it on every Update to mark whether
 * it is selected. Text and styling are written directly in Update rather than through bindings.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.Mvx;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders;

public class SortingListView : BaseViewHolder<SortingListItem>
{
    private readonly TextView _text;
    
    public SortingListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        itemView.SetPadding(Dimensions.Padding, Dimensions.HalfPadding);
        
        _text = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Wrap, ViewBuilder.Wrap);
        _text.SetTextColor(Colors.TextGray.ToColor());
        _text.SetSize(Fonts.P1FontSize);
        _text.SetFont(Fonts.RegularFont.ToFont());
        
        itemView.AddView(_text);
    }

    /// <summary>
    /// Left empty because Update writes the title and all styling itself.
    /// </summary>
    protected override void Bind()
    {

    }

    public override void Update(SortingListItem data, int position, int total)
    {
        base.Update(data, position, total);
        
        _text.Text = data.Title;
        // Each style is set in both branches, so a recycled row that was selected is fully reset
        // when reused. Selected means bold dark green text on the background colour; unselected
        // means regular gray text on white.
        _text.SetFont((data.Selected ? Fonts.BoldFont : Fonts.RegularFont).ToFont());
        _text.SetTextColor((data.Selected ? Colors.DarkGreen : Colors.TextGray).ToColor());
        ItemView.SetBackgroundColor((data.Selected ? Colors.Background : Colors.White).ToColor());
    }
}
