/*
 * A list row for one TransactionResponse, with the date on the left, the description in the middle
 * and the points on the right inside a TransactionLayout. Text arrives through bindings. Update
 * first sets what depends on position and data, namely the alternating row colour and the points
 * colour, and then calls the base. The rounded background is created once in the constructor and
 * only recoloured afterwards.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using TorbeZo.Core.SAL.Responses.Account;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders;

internal class TransactionListView : BaseViewHolder<TransactionResponse>
{
    private readonly InfoTextView _date;
    private readonly InfoTextView _info;
    private readonly TitleView _points;

    public TransactionListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        // The drawable gets no colour here; Update fills it, so a row takes its colour when it is
        // first shown.
        var background = new GradientDrawable();
        background.SetCornerRadius(Dimensions.CornerRadius);
        itemView.Background = background;
        
        var layout = ViewBuilder.CreateView<TransactionLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        itemView.AddView(layout);
        _date = ViewBuilder.CreateView<InfoTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        _date.SetTextColor(Colors.TextGray.ToColor());
        layout.LeftView.AddView(_date);
        
        _info = ViewBuilder.CreateView<InfoTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        layout.CenterView.AddView(_info);
        
        _points = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Wrap, ViewBuilder.Wrap);
        layout.RightView.AddView(_points);
    }

    protected override void Bind()
    {
        var set = this.CreateBindingSet<TransactionListView, TransactionResponse>();

        set.Bind(_date).For(nameof(_date.Text)).To(x => x.DisplayDate);
        set.Bind(_info).For(nameof(_info.Text)).To(x => x.Description);
        set.Bind(_points).For(nameof(_points.Text)).To(x => x.DisplayPoints);

        set.Apply();
    }

    public override void Update(TransactionResponse data, int position, int total)
    {
        // The type check skips recolouring if the background is not a GradientDrawable. Even
        // positions are white and odd ones green, so positions 0, 2 and 4 are white while 1 and 3
        // are green.
        if (ItemView.Background is GradientDrawable background)
        {
            background.SetColor((position % 2 == 0 ? Colors.White : Colors.TransactionHistoryItemGreen).ToColor());
        }

        // The points colour comes from the response itself, not from a binding, so it is reapplied
        // on every update of a recycled row.
        _points.SetTextColor(data.PointsColor.ToColor());
        
        base.Update(data, position, total);
    }
}
