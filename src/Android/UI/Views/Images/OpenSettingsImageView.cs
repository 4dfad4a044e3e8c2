/*
 * Image view preset at construction to the core IconOpenSettings icon.
 */
using Android.Content;

namespace TorbeZo.Android.UI.Views.Images;

internal class OpenSettingsImageView : FreedImageView
{
    public OpenSettingsImageView(Context context) : base(context)
    {
        Image = TorbeZo.Core.UI.Images.IconOpenSettings;
    }
}
