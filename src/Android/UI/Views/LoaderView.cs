/*
 * A transparent, clickable container that centers a spinning black circular indicator. Its static
 * factory also builds indicators for use elsewhere.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Core.UI;
using Google.Android.Material.ProgressIndicator;
using TorbeZo.Android.Common;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Views;

public class LoaderView : LinearLayout
{
    public LoaderView(Context context) : base(context)
    {
        this.SetBackgroundColor(Color.Transparent);
        this.SetGravity(GravityFlags.Center);
        var loader = CreateProgressLoader(context, Colors.Black, true);
        this.AddView(loader);
        // Being clickable makes the view consume taps, so touches do not reach the views beneath
        // it.
        this.Clickable = true;
    }

    public static CircularProgressIndicator CreateProgressLoader(Context context, FreedColor color = null, bool indeterminate = false)
    {
        var loader = ViewBuilder.CreateView<CircularProgressIndicator>(context);
        loader.IndicatorSize = Dimensions.LoaderSize;
        loader.TrackThickness = 3.DpToPx();
        // With no color given the indicator is white, and it is determinate unless asked
        // otherwise.
        loader.SetIndicatorColor((color ?? Colors.White).ToColor());
        loader.Indeterminate = indeterminate;
        return loader;
    }
}
