/*
 * A list row that centres a large title above a body text, both bound from a TextListItem. The
 * constructor turns the row container into a vertical, centred LinearLayout. It then adds the
 * title with a bottom margin, followed by the info text, and Bind keeps their text in step with
 * Title and Body.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.Utils;

namespace TorbeZo.Android.UI.ViewHolders;

internal class TextListView : BaseViewHolder<TextListItem>
{
    private readonly TitleView _title;
    private readonly InfoTextView _info;
    
    public TextListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        (itemView as LinearLayout)!.SetGravity(GravityFlags.Center);
        (itemView as LinearLayout)!.Orientation = Orientation.Vertical;
        // Only the sides are padded; the vertical spacing comes from the title's bottom margin.
        itemView.SetPadding(Dimensions.Padding, 0);
        
        _title = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        // This gravity centres the text inside the full-width view, in addition to the container's
        // own centring.
        _title.Gravity = GravityFlags.Center;
        _title.SetSize(Fonts.H2FontSize);
        _title.SetMarginBottom(Dimensions.Padding);
        itemView.AddView(_title);
        
        _info = ViewBuilder.CreateView<InfoTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        _info.Gravity = GravityFlags.Center;
        itemView.AddView(_info);
    }

    protected override void Bind()
    {
        var set = this.CreateBindingSet<TextListView, TextListItem>();
            
        set.Bind(_title).For(nameof(_title.Text)).To(x => x.Title);
        set.Bind(_info).For(nameof(_info.Text)).To(x => x.Body);

        set.Apply();
    }
}
