/*
 * Text view preset at construction to black text in the core regular font at the P1 font size.
 */
using Android.Content;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Utils;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Views.Text;

internal class InfoTextView : TextView
{
    public InfoTextView(Context context) : base(context)
    {
        SetTextColor(Colors.Black.ToColor());
        this.SetFont(Fonts.RegularFont.ToFont());
        this.SetSize(Fonts.P1FontSize);
    }
}
