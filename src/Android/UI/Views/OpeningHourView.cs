/*
 * Shows one opening-hours line as gray regular text across the full width. The OpeningHour setter
 * writes straight into the single text view and keeps no other state.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Views;

internal class OpeningHourView : LinearLayout
{
    private readonly TextView _text;

    public OpeningHourView(Context context) : base(context)
    {
        // Left and vertically centered gravity keeps the text at the start of the row.
        SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);

        _text = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        _text.SetTextColor(Colors.TextGray.ToColor());
        _text.SetFont(Fonts.RegularFont.ToFont());
        _text.SetSize(Fonts.P1FontSize);
        AddView(_text);
    }

    public string OpeningHour
    {
        set => _text.Text = value;
    }
}
