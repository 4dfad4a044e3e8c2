/*
 * Names the font families and sizes used by views.
 */
using Microsoft.Maui.Devices;

namespace TorbeZo.Core.UI
{
    public static class Fonts
    {
        public static string TitleFont => "";
        public static string BoldFont => "OpenSans-Bold";
        public static string RegularFont => "OpenSans-Regular";
        /// <summary>
        /// The family name differs by platform: "KOMU B" with a space on Android and "KOMUB" on
        /// every other platform, so both spellings must match the registered font on their
        /// platform.
        /// </summary>
        public static string KomuFont => DeviceInfo.Platform == DevicePlatform.Android ? "KOMU B" : "KOMUB";

        /// <summary>
        /// Sizes are plain ints; H1 is far larger than the others, and P4 at 10 is the smallest.
        /// </summary>
        public static int H1FontSize => 40;
        public static int H2FontSize => 18;
        public static int H3FontSize => 16;
        public static int P1FontSize => 14;
        public static int P2FontSize => 13;
        public static int P3FontSize => 12;
        public static int P4FontSize => 10;
        public static int ButtonFontSize => 15;
        public static int TabBarFontSize => 14;
    }
}
