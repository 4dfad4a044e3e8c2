/*
 * Lays out small remote icons in a wrapping chip group with 4dp spacing both ways, built either
 * from a fuel type list or from a payment method list.
 */
using Android.Content;
using Freed.Android.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.SAL.Responses.CMS;
using Google.Android.Material.Chip;

namespace TorbeZo.Android.UI.Views;

internal class GroupLayout : ChipGroup
{
    public GroupLayout(Context context) : base(context)
    {
        ChipSpacingVertical = 4.DpToPx();
        ChipSpacingHorizontal = 4.DpToPx();
    }

    public FuelTypeHelper[] Fuels
    {
        set
        {
            // Each assignment rebuilds the whole group, so whichever of Fuels or PaymentMethods is
            // set last wins. Null or empty input leaves the group empty but still visible.
            RemoveAllViews();
            if (value == null || value.Length == 0)
                return;

            foreach (var fuel in value)
            {
                var imageView = ViewBuilder.CreateView<GlideImageView>(Context, Dimensions.IconSize26);
                imageView.Url = fuel.FuelType.IconUrl;
                AddView(imageView);
            }
        }
    }
    
    public FilterDataResponse[] PaymentMethods
    {
        set
        {
            RemoveAllViews();
            if (value == null || value.Length == 0)
                return;

            foreach (var paymentMethod in value)
            {
                // Payment icons use a 38 by 28 dp box instead of the square fuel icon size.
                var imageView = ViewBuilder.CreateView<GlideImageView>(Context, width: 38.DpToPx(), height: 28.DpToPx());
                imageView.Url = paymentMethod.IconUrl;
                AddView(imageView);
            }
        }
    }
}
