/*
 * A styled DatePicker with a white rounded background, a 1 dp border, regular and bold fonts for
 * normal and selected rows, and a center band drawn in the border color.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using TorbeZo.Android.Common;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Components.DatePicker;

internal class OGDatePicker : DatePicker
{
    public OGDatePicker(Context context) : base(context)
    {
        GradientDrawable background = new GradientDrawable();
        background.SetColor(Colors.White.ToColor());
        background.SetCornerRadius(Dimensions.CornerRadius);
        background.SetStroke(1.DpToPx(), Colors.Border.ToColor());
        Background = background;

        // ItemHeight is left out because the Theme setter always overwrites it with the control's
        // row height.
        Theme = new()
        {
            DefaultTypeFace = Fonts.RegularFont.ToFont(),
            SelectedTypeFace = Fonts.BoldFont.ToFont(),
            DefaultColor = Colors.TextGray.ToColor(),
            SelectedColor = Colors.Black.ToColor()
        };

        Center.SetBackgroundColor(Colors.Border.ToColor());
    }
}
