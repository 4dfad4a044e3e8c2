/*
 * Shows a fuel type's icon loaded from a URL inside a fixed square box. A small orange rounded
 * square in the top-right corner flags an outage. The icon sits centered at the bottom, and the
 * indicator stays hidden until HasOutage is set true.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.UI.ViewProperties;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Views;

internal class FuelTypeIcon : RelativeLayout
{
    private readonly GlideImageView _icon;
    private readonly View _indicator;
    
    public FuelTypeIcon(Context context) : base(context)
    {
        _icon = ViewBuilder.CreateView<GlideImageView>(context, Dimensions.IconSize26);
        AddView(_icon);
        _icon.AlignToParent(XAlign.Center, YAlign.Bottom);
        
        var g = new GradientDrawable();
        g.SetColor(Colors.Orange.ToColor());
        g.SetCornerRadius(4.DpToPx());
        
        _indicator = ViewBuilder.CreateView<View>(context, 8.DpToPx());
        _indicator.Background = g;
        _indicator.Visibility = ViewStates.Gone;
        AddView(_indicator);
        _indicator.AlignToParent(XAlign.Right, YAlign.Top);
    }
    
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        // Both axes use the same exact spec, so the parent's request is ignored and the view is
        // always IconSize30 square. This leaves room around the IconSize26 icon for the corner
        // indicator.
        var measureSpec = MeasureSpec.MakeMeasureSpec(Dimensions.IconSize30, MeasureSpecMode.Exactly);
        base.OnMeasure(measureSpec, measureSpec);
    }

    public bool HasOutage
    {
        set => _indicator.Visibility = value ? ViewStates.Visible : ViewStates.Gone;
    }

    public string Url
    {
        set => _icon.Url = value;
    }
}
