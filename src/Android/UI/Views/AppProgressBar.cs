/*
 * Draws a horizontal bar whose orange part grows with a progress value. Two 3dp-high children
 * share the layout's width by weight, and setting Progress splits 100 units of weight between
 * them.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;

namespace TorbeZo.Android.UI.Views;

internal class AppProgressBar : LinearLayout
{
    private readonly View _progress;
    private readonly View _right;
    
    public AppProgressBar(Context context) : base(context)
    {
        _progress = ViewBuilder.CreateView<View>(context, 0, 3.DpToPx());
        _progress.SetBackgroundColor(TorbeZo.Core.UI.Colors.Orange.ToColor());
        AddView(_progress);
        _progress.SetWeight(0);
        
        _right = ViewBuilder.CreateView<View>(context, 0, 3.DpToPx());
        _right.SetBackgroundColor(TorbeZo.Core.UI.Colors.White.ToColor());
        AddView(_right);
        _right.SetWeight(1);
    }

    public int Progress
    {
        set
        {
            // Weights are relative, so Progress 40 gives weights 40 and 60, and the orange child
            // fills 40% of the width.
            float left = value,
                right = 100 - value;
            
            _progress.SetWeight(left);
            _right.SetWeight(right);
        }
    }
}
