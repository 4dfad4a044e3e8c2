/*
 * Image view preset at construction to the core IntroLogo image.
 */
using Android.Content;

namespace TorbeZo.Android.UI.Views.Images;

internal class IntroLogoView : FreedImageView
{
    public IntroLogoView(Context context) : base(context)
    {
        Image = TorbeZo.Core.UI.Images.IntroLogo;
    }
}
