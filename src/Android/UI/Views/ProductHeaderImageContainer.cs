/*
 * Lays out product images in a row, rebuilding its children on each set. Each helper is bound to
 * its own ProductImageView.
 */
using Android.Content;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Utils;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.BL.Helpers;

namespace TorbeZo.Android.UI.Views;

internal class ProductHeaderImageContainer : LinearLayout
{
    public ProductHeaderImageContainer(Context context) : base(context)
    {
    }
    
    public ProductImageHelper[] Images
    {
        set
        {
            RemoveAllViews();
            if (value == null || value.Length == 0)
                return;

            for (var i = 0; i < value.Length; i++)
            {
                var image = value[i];

                // Five thumbnails fit the screen after three paddings. Example: 1080px wide with
                // 48px padding gives (1080-144)/5 = 187px.
                var width = (ScreenUtils.GetScreenWidth() - Dimensions.Padding * 3) / 5;
                    
                var imageView = ViewBuilder.CreateView<ProductImageView>(Context, width, 60.DpToPx());
                imageView.DataContext = image;
                // Inner edges get half of HalfPadding each, so neighbours sit HalfPadding apart,
                // while the first and last images stay flush with the row ends.
                imageView.SetMargins(i == 0 ? 0 : Dimensions.HalfPadding  / 2,
                0,
                    i == value.Length - 1 ? 0 : Dimensions.HalfPadding  / 2,
                    0);
                AddView(imageView);
            }
        }
    }
}
