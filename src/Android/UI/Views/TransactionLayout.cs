/*
 * Splits a padded row into three public columns that callers fill directly. Zero widths with
 * weights 2.5, 6 and 1.5 divide the width 25%, 60% and 15%.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;

namespace TorbeZo.Android.UI.Views;

internal class TransactionLayout : LinearLayout
{
    public readonly LinearLayout LeftView;
    public readonly LinearLayout CenterView;
    public readonly LinearLayout RightView;

    public TransactionLayout(Context context) : base(context)
    {
        this.SetPadding(Common.Dimensions.HalfPadding);
            
        LeftView = ViewBuilder.CreateView<LinearLayout>(context, width: 0, height: ViewBuilder.Match);
        AddView(LeftView);
        LeftView.SetWeight(2.5f);
            
        CenterView = ViewBuilder.CreateView<LinearLayout>(context, width: 0, height: ViewBuilder.Match);
        // Only the center column gets horizontal padding, which spaces its content from both
        // neighbours.
        CenterView.SetPadding(Common.Dimensions.HalfPadding, 0);
        AddView(CenterView);
        CenterView.SetWeight(6);

        RightView = ViewBuilder.CreateView<LinearLayout>(context, width: 0, height: ViewBuilder.Match);
        AddView(RightView);
        RightView.SetWeight(1.5f);
    }
}
