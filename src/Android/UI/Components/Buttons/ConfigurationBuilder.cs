/*
 * Applies one button type's colours and text size to a button's background, title and icon; it
 * holds no state besides the type.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.Common;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Components.Buttons;

/// <summary>
/// The look of a button type: its background and the colour of its text and icon.
/// </summary>
internal class ConfigurationBuilder(ButtonType buttonType)
{
    public void SetConfiguration(ButtonView button, HtmlTextView title, FreedImageView icon)
    {
        // Each type maps to a background and a text colour. Types not listed fall to the last arm,
        // which gives no background and white text.
        var (background, text) = buttonType switch
        {
            ButtonType.Default or ButtonType.DefaultSmall => (Colors.DarkGreen, Colors.White),
            ButtonType.Inverted => (Colors.White, Colors.DarkGreen),
            ButtonType.ClearBlackText => (null, Colors.Black),
            ButtonType.Underlined => (null, Colors.DarkGreen),
            _ => ((FreedColor)null, Colors.White)
        };

        var shape = new GradientDrawable();
        shape.SetCornerRadius(Dimensions.CornerRadius);
        shape.SetColor(background?.ToColor() ?? Color.Transparent);
        // With no background colour the button gets no drawable at all. For example, Inverted gets
        // a rounded white shape, while ClearBlackText and Underlined show no fill.
        button.Background = background is null ? null : shape;

        title.SetTextColor(text.ToColor());
        // Only DefaultSmall uses the smaller P2 size.
        title.SetSize(buttonType == ButtonType.DefaultSmall ? Fonts.P2FontSize : Fonts.ButtonFontSize);
        // The icon is tinted with the text colour, for example dark green for Inverted.
        icon.SetColorFilter(text.ToColor());
    }
}
