/*
 * Draws a border-colored horizontal line that is always exactly 1dp tall: measuring keeps the
 * parent's width spec but replaces the height spec.
 */
using Android.Content;
using Android.Views;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;

namespace TorbeZo.Android.UI.Views;

internal class DividerView : View
{
    public DividerView(Context context) : base(context)
    {
        SetBackgroundColor(TorbeZo.Core.UI.Colors.Border.ToColor());
    }

    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        var h = MeasureSpec.MakeMeasureSpec(1.DpToPx(), MeasureSpecMode.Exactly);
        base.OnMeasure(widthMeasureSpec, h);
    }
}
