/*
 * Supplies the app's color palette as static properties, each calling FreedColor.FromHex on its
 * hex string every time it is read. TopBarColor is the only one that picks a color at run time: it
 * asks the MvvmCross IoC provider for EnvironmentService and chooses by the current environment.
 */
using TorbeZo.Core.Common;
using MvvmCross;
using TorbeZo.Core.Services;
using Freed.Core.UI;

namespace TorbeZo.Core.UI
{
    public static class Colors
    {
        public static FreedColor Orange => FreedColor.FromHex("#F18700");
        public static FreedColor DarkGreen => FreedColor.FromHex("#13A539");
        public static FreedColor White => FreedColor.FromHex("#FFFFFF");
        public static FreedColor Black => FreedColor.FromHex("#000000");
        public static FreedColor TextGray => FreedColor.FromHex("#646464");
        public static FreedColor TextRed => FreedColor.FromHex("#ED1F3D");
        public static FreedColor InputPlaceholderColor => FreedColor.FromHex("#AFAFAF");
        public static FreedColor Border => FreedColor.FromHex("#E1E1E1");
        public static FreedColor TransactionHistoryItemGreen => FreedColor.FromHex("#EDF7F0");
        public static FreedColor Gray5 => FreedColor.FromHex("#FAFAFA");
        public static FreedColor LightGreen => FreedColor.FromHex("#63BD57");
        public static FreedColor Red => FreedColor.FromHex("#C80000");
        public static FreedColor DragHandlerColor => FreedColor.FromHex("#D9D9D9");

        /// <summary>
        /// Title, Text and TabBarSelected share Black's hex value, and Background shares
        /// TransactionHistoryItemGreen's, so changing one of them does not change its twin.
        /// </summary>
        public static FreedColor Title => FreedColor.FromHex("#000000");
        public static FreedColor Text => FreedColor.FromHex("#000000");
        public static FreedColor Background => FreedColor.FromHex("#EDF7F0");
        public static FreedColor TabBarSelected => FreedColor.FromHex("#000000");
        public static FreedColor UglyPink => FreedColor.FromHex("#dd7d87");
        public static FreedColor UglyOrange => FreedColor.FromHex("#FF4000");

        public static FreedColor TopBarColor
        {
            get
            {
                // The null-conditional plus == true treats a missing IoC provider the same as an
                // unregistered service, so reads made before the container exists still return
                // DarkGreen.
                if (Mvx.IoCProvider?.CanResolve<EnvironmentService>() == true)
                {
                    var environmentService = Mvx.IoCProvider.Resolve<EnvironmentService>();

                    // Production maps to DarkGreen and Accept to UglyOrange; any other Environment
                    // value falls to UglyPink.
                    if (environmentService.Environment == Common.Environment.Production)
                        return DarkGreen;
                    else if (environmentService.Environment == Common.Environment.Accept)
                        return UglyOrange;
                    else return UglyPink;
                }
                else return DarkGreen;
            }
        }
    }
}
