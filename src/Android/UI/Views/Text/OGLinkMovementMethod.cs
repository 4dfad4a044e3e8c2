using Android.Text.Method;
using Android.Views;
using Android.Widget;
using Freed.Core.Interactions;
using Java.Lang;
using Microsoft.Maui.ApplicationModel;
using URLSpan = Android.Text.Style.URLSpan;

namespace TorbeZo.Android.UI.Views.Text;

/// <summary>
/// Link movement method that sends taps on URL spans to the external browser instead of the default
/// in-app link handling.
/// </summary>
internal class OGLinkMovementMethod : LinkMovementMethod
{
    public override bool OnTouchEvent(TextView? widget, global::Android.Text.ISpannable? buffer, MotionEvent? e)
    {
        // Only handle ACTION_UP (single tap) here; everything else uses the default behavior.
        if (e == null || e.Action != MotionEventActions.Up || widget == null)
        {
            return base.OnTouchEvent(widget, buffer, e);
        }

        // For ACTION_UP, check if we tapped a link and open it.
        try
        {
            var x = (int)e.GetX();
            var y = (int)e.GetY();

            // Converts the touch point from view coordinates to text layout coordinates: remove
            // padding, then add scroll offset, so taps on scrolled or padded text hit the right
            // character.
            x -= widget.TotalPaddingLeft;
            y -= widget.TotalPaddingTop;

            x += widget.ScrollX;
            y += widget.ScrollY;

            var layout = widget.Layout;
            var line = layout.GetLineForVertical(y);
            var off = layout.GetOffsetForHorizontal(line, x);

            // Only the first URL span at the tapped offset is opened; overlapping links beyond it
            // are ignored.
            var link = buffer?.GetSpans(off, off, Class.FromType(typeof(URLSpan)));
            if (link is { Length: > 0 })
            {
                // The browser launch is not awaited so the touch handler returns at once;
                // returning true consumes the tap.
                _ = Browser.OpenAsync(((URLSpan)link[0]).URL, BrowserLaunchMode.External);
                return true;
            }
        }
        catch
        {
            // Silently handle exceptions to avoid crashes.
        }

        // If not a link tap, use default behavior.
        return base.OnTouchEvent(widget, buffer, e);
    }
}
