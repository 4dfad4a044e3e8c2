/*
 * A tappable row that shows a bordered square box followed by an HTML label, and flips a checked
 * flag on every click. The constructor builds both child views and hooks the click handler. Each
 * click flips Checked, whose setter raises PropertyChanged for bindings, swaps the check icon in
 * or out and, once SetInvertedStyle has run, recolours the box fill. SetInvertedStyle only sets a
 * flag and recolours the existing views. The orange fill therefore follows only changes of Checked
 * made after it is called.
 */
using System;
using System.ComponentModel;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.UI;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace TorbeZo.Android.UI.Components;

internal class CheckboxView : LinearLayout, INotifyPropertyChanged
{
    private readonly HtmlTextView _title;
    private readonly FreedImageView _check;
    private bool _checked;

    public CheckboxView(Context context) : base(context)
    {
        SetGravity(GravityFlags.CenterVertical | GravityFlags.Left);

        // The white fill and 1dp black stroke make the empty box; the check icon is later drawn on
        // top of this background.
        var boxShape = new GradientDrawable();
        boxShape.SetColor(Colors.White.ToColor());
        // A 2dp corner radius keeps the box square-looking rather than round.
        boxShape.SetCornerRadius(2.DpToPx());
        boxShape.SetStroke(1.DpToPx(), Colors.Black.ToColor());

        _check = ViewBuilder.CreateView<FreedImageView>(context, Dimensions.IconSize20);
        _check.Background = boxShape;
        AddView(_check);
        
        _title = ViewBuilder.CreateView<HtmlTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        _title.SetTextColor(Colors.Black.ToColor());
        _title.SetFont(Fonts.RegularFont.ToFont());
        _title.SetSize(Fonts.P1FontSize);
        _title.SetMarginLeft(Dimensions.HalfPadding);
        AddView(_title);

        // Unsubscribing first keeps at most one OnClick subscription, so one click toggles the
        // state exactly once.
        Click -= OnClick;
        Click += OnClick;
    }

    private void OnClick(object sender, EventArgs e)
    {
        Checked = !Checked;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public string Text
    {
        set => _title.HtmlData = value;
    }

    private bool InvertedStyle { get; set; }

    /// <summary>
    /// Switches to a light-on-dark look: white text, a white-tinted check icon and a zero-width
    /// stroke, which removes the black border.
    /// </summary>
    public void SetInvertedStyle()
    {
        InvertedStyle = true;
        _title.SetTextColor(Colors.White.ToColor());
        _check.SetColorFilter(Colors.White.ToColor());
        (_check.Background as GradientDrawable)?.SetStroke(0, Colors.White.ToColor());
    }

    public bool Checked
    {
        get => _checked;
        set
        {
            // An unchanged value returns early, so a binding that writes back the same value
            // raises no event and redraws nothing.
            if (value == _checked)  return;
            
            _checked = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Checked)));
            // A null drawable clears the icon, leaving only the box background visible.
            _check.SetImageDrawable(value ? Images.IconCheck.ToDrawable() : null);

            // The fill turns orange when checked and white when unchecked, but only in inverted
            // style; otherwise the fill stays white.
            if (InvertedStyle)
            {
                (_check.Background as GradientDrawable)?.SetColor((value ? Colors.Orange : Colors.White).ToColor());
            }
        }
    }
}
