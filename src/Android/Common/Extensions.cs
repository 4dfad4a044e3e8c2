/*
 * Loads a Typeface from the app's assets by font name, appending ".otf".
 */
using Android.Graphics;

namespace TorbeZo.Android.Common
{
    internal static class Extensions
    {
        public static Typeface ToOtfFont(this string fontName) => Typeface.CreateFromAsset(global::Android.App.Application.Context.Assets, $"{fontName}.otf");
    }
}
