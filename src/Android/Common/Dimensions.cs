/*
 * Supplies fixed layout sizes in pixels by passing dp values to ViewExtensions.DpToPx. Each
 * property is an expression-bodied getter, so the conversion runs again on every read and is never
 * cached. Padding, HalfPadding, DoublePadding and CornerRadius take their dp amounts from
 * Core.UI.Dimensions; every other size is a literal here.
 */
using Freed.Android.UI;

namespace TorbeZo.Android.Common
{
    public static class Dimensions
    {
        /// <summary>
        /// A numeric suffix is the dp value passed in, so IconSize24 returns DpToPx(24).
        /// </summary>
        public static int IconSize16 => ViewExtensions.DpToPx(16);
        public static int IconSize20 => ViewExtensions.DpToPx(20);
        public static int IconSize24 => ViewExtensions.DpToPx(24);
        public static int IconSize26 => ViewExtensions.DpToPx(26);
        public static int IconSize30 => ViewExtensions.DpToPx(30);
        public static int IconSize32 => ViewExtensions.DpToPx(32);
        public static int IconSize40 => ViewExtensions.DpToPx(40);
        /// <summary>
        /// IconSizeLarge is the one icon size not named after its value; it is 64 dp.
        /// </summary>
        public static int IconSizeLarge => ViewExtensions.DpToPx(64);

        public static int Padding => ViewExtensions.DpToPx(Core.UI.Dimensions.Padding);
        /// <summary>
        /// Padding16 stays at 16 dp even if the shared Core value behind Padding changes.
        /// </summary>
        public static int Padding16 => ViewExtensions.DpToPx(16);

        public static int HalfPadding => ViewExtensions.DpToPx(Core.UI.Dimensions.HalfPadding);
        public static int DoublePadding => ViewExtensions.DpToPx(Core.UI.Dimensions.DoublePadding);

        public static int LoaderSize => ViewExtensions.DpToPx(32);

        public static int ButtonHeight => ViewExtensions.DpToPx(46);
        public static int CornerRadius => ViewExtensions.DpToPx(Core.UI.Dimensions.CornerRadius);

        public static int NavigationBarHeight => ViewExtensions.DpToPx(48);

        public static int MultiLineInputHeight => ViewExtensions.DpToPx(100);

        public static int IntroLogoWidth => ViewExtensions.DpToPx(110);
        public static int IntroLogoHeight => ViewExtensions.DpToPx(159);

        public static int IntroBackgroundWidth => ViewExtensions.DpToPx(300);
        public static int IntroBackgroundHeight => ViewExtensions.DpToPx(307);
    }
}
