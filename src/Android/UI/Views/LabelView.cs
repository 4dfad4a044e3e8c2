/*
 * A text label on an orange rounded background with white text. SetProductLabel switches between
 * the product and default font sizes, and SetPriceLabel restyles it as black bold text on white.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using TorbeZo.Android.Common;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Views;

public class LabelView : TextView
{
    public LabelView(Context context) : base(context)
    {
        var g = new GradientDrawable();
        g.SetColor(Colors.Orange.ToColor());
        g.SetCornerRadius(3.DpToPx());
        
        this.Background = g;
        SetTextColor(Colors.White.ToColor());
        this.SetFont(Fonts.KomuFont.ToOtfFont());
        this.SetSize(Fonts.P1FontSize);
        SetPadding(Dimensions.HalfPadding / 2, 2.DpToPx());
    }

    public void SetProductLabel(bool value)
    {
        this.SetSize(value ? Fonts.H3FontSize : Fonts.P1FontSize);
    }

    public void SetPriceLabel()
    {
        // The constructor's GradientDrawable is recolored in place. If Background were replaced by
        // another type, only the text would be restyled.
        if (Background is GradientDrawable g)
        {
            g.SetColor(Colors.White.ToColor());
        }
        
        SetTextColor(Colors.Black.ToColor());
        this.SetFont(Fonts.BoldFont.ToFont());
        this.SetSize(Fonts.P2FontSize);
    }
}
