/*
 * An image view that keeps the last assigned FreedImage and renders it as a drawable.
 */
using Android.Content;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Core.UI;

namespace TorbeZo.Android.UI.Views;

public class FreedImageView : ImageView
{
    private FreedImage _image;
    
    public FreedImageView(Context context) : base(context)
    {
    }
    
    public FreedImage Image
    {
        get => _image;
        set
        {
            _image = value;
            // A null image is stored, but the drawable already on screen stays in place.
            if(value == null)
                return;

            SetImageDrawable(value.ToDrawable());
        }
    }
}
