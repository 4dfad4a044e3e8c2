/*
 * Holds the layout spacing and corner radius values shared across views.
 */
namespace TorbeZo.Core.UI
{
    public static class Dimensions
    {
        public static int Padding => 20;
        /// <summary>
        /// Derived from Padding, so with Padding at 20 this is 40 and HalfPadding is 10.
        /// </summary>
        public static int DoublePadding => Padding * 2;
        public static int HalfPadding => Padding / 2;
        public static int CornerRadius => 5;
    }
}
