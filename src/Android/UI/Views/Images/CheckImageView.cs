/*
 * Image view preset at construction to the core IconCheck icon.
 */
using Android.Content;

namespace TorbeZo.Android.UI.Views.Images;

internal class CheckImageView : FreedImageView
{
    public CheckImageView(Context context) : base(context)
    {
        Image = TorbeZo.Core.UI.Images.IconCheck;
    }
}
