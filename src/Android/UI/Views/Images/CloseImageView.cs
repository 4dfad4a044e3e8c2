/*
 * Image view preset at construction to the core IconClose icon.
 */
using Android.Content;

namespace TorbeZo.Android.UI.Views.Images;

internal class CloseImageView : FreedImageView
{
    public CloseImageView(Context context) : base(context)
    {
        Image = TorbeZo.Core.UI.Images.IconClose;
    }
}
