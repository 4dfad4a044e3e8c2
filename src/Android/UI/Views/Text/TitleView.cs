/*
 * Text view preset at construction to black text in the core bold font at the P1 font size.
 */
using Android.Content;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Utils;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Views.Text;

internal class TitleView : TextView
{
    public TitleView(Context context) : base(context)
    {
        SetTextColor(Colors.Black.ToColor());
        this.SetFont(Fonts.BoldFont.ToFont());
        this.SetSize(Fonts.P1FontSize);
    }
}
