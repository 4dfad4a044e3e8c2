/*
 * Image view preset at construction to the core IntroBackgroundImage.
 */
using Android.Content;

namespace TorbeZo.Android.UI.Views.Images;

internal class IntroBackgroundView : FreedImageView
{
    public IntroBackgroundView(Context context) : base(context)
    {
        Image = TorbeZo.Core.UI.Images.IntroBackgroundImage;
    }
}
