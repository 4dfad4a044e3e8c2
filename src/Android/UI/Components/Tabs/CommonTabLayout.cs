using Android.Content;
using Freed.Android.Base.Mvx.Extensions;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Components.Tabs
{
    /// <summary>
    /// A class that handles and manages all tabs bottom bar
    /// </summary>
    class CommonTabLayout : OGTabLayout<CommonTab>
    {
        /// <summary>
        /// Tab strip in dark green with an orange selection indicator and no ripple.
        /// </summary>
        public CommonTabLayout(Context context) : base(context)
        {
            SetBackgroundColor(Colors.DarkGreen.ToColor());
            
            SetSelectedTabIndicatorColor(Colors.Orange.ToColor());
            SetTabRippleColorResource(global::Android.Resource.Color.Transparent);
        }
   }
}
