/*
 * Glide image view whose rounded background also clips its content: the GradientDrawable gives the
 * CornerRadius outline, and ClipToOutline crops the image to that shape.
 */
using Android.Graphics.Drawables;
using Freed.Android.Utils;
using TorbeZo.Android.Common;

namespace TorbeZo.Android.UI.Views.Images;

internal class GlideRoundedCornersImageView : GlideImageView
{
    public GlideRoundedCornersImageView(global::Android.Content.Context context) : base(context)
    {
        var gradientDrawable = new GradientDrawable();
        gradientDrawable.SetCornerRadius(Dimensions.CornerRadius);
        Background = gradientDrawable;
        ClipToOutline = true;
    }
}
