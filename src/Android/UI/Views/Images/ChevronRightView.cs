/*
 * Image view preset at construction to the core IconChevronRight icon.
 */
using Android.Content;

namespace TorbeZo.Android.UI.Views.Images;

internal class ChevronRightView : FreedImageView
{
    public ChevronRightView(Context context) : base(context)
    {
        Image = TorbeZo.Core.UI.Images.IconChevronRight;
    }
}
