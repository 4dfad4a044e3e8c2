/*
 * Image view preset at construction to the core IconChevronDown icon.
 */
using Android.Content;

namespace TorbeZo.Android.UI.Views.Images;

internal class ChevronDownView : FreedImageView
{
    public ChevronDownView(Context context) : base(context)
    {
        Image = TorbeZo.Core.UI.Images.IconChevronDown;
    }
}
