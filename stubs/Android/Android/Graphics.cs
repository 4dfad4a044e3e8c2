// Stand-in for Android.Graphics (+ .Drawables, .Drawables.Shapes) (Mono.Android): colours, typefaces, bitmaps and
// drawables as plain values; an image remembers where it came from (resource name or URL).
using System.Globalization;
using Android.Content.Res;

namespace Android.Graphics
{
    public readonly struct Color : IEquatable<Color>
    {
        private readonly int _argb;
        public Color(int argb) { _argb = argb; }
        public Color(int r, int g, int b, int a = 255) { _argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255); }
        public byte A => (byte)(_argb >> 24);
        public byte R => (byte)(_argb >> 16);
        public byte G => (byte)(_argb >> 8);
        public byte B => (byte)_argb;
        public int ToArgb() => _argb;
        public static Color Argb(int alpha, int red, int green, int blue) => new(red, green, blue, alpha);
        public static Color Rgb(int red, int green, int blue) => new(red, green, blue);

        // #RRGGBB or #AARRGGBB, as Android parses them.
        public static Color ParseColor(string colorString)
        {
            var hex = colorString?.Trim().TrimStart('#') ?? "";
            // Colour names such as "red" throw here, whereas Android's parseColor accepts a set of
            // names as well as hex.
            if (colorString?.Trim().StartsWith('#') == true && hex.Length is 6 or 8 && uint.TryParse(hex, NumberStyles.HexNumber, null, out var v))
                return new Color(unchecked((int)(hex.Length == 6 ? 0xFF000000 | v : v)));
            throw new Java.Lang.IllegalArgumentException("Unknown color: " + colorString);
        }

        public static Color Transparent => new(0);
        public static Color Black => new(unchecked((int)0xFF000000));
        public static Color White => new(-1);
        public static Color Red => new(unchecked((int)0xFFFF0000));
        public static Color Gray => new(unchecked((int)0xFF888888));

        public static implicit operator int(Color c) => c._argb;
        public static bool operator ==(Color a, Color b) => a._argb == b._argb;
        public static bool operator !=(Color a, Color b) => a._argb != b._argb;
        public bool Equals(Color other) => other._argb == _argb;
        public override bool Equals(object? obj) => obj is Color c && c._argb == _argb;
        public override int GetHashCode() => _argb;
        public override string ToString() => A == 255 ? $"#{_argb & 0xFFFFFF:X6}" : $"#{_argb:X8}";
    }

    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    // A font known by its family or file name; a missing font file is named "missing:...".
    public class Typeface : Java.Lang.Object
    {
        internal Typeface(string name, TypefaceStyle style) { Name = name; Style = style; }
        public string Name { get; }
        public TypefaceStyle Style { get; }
        public bool IsBold => (Style & TypefaceStyle.Bold) != 0;
        public static Typeface Default { get; } = new("sans-serif", TypefaceStyle.Normal);
        public static Typeface DefaultBold { get; } = new("sans-serif", TypefaceStyle.Bold);
        public static Typeface Create(Typeface? family, TypefaceStyle style) => new(family?.Name ?? Default.Name, style);
        public static Typeface CreateFromAsset(AssetManager? mgr, string path) => Phone.ResourceTable.AssetFont(path);
        public override string ToString() => Name + (IsBold ? " bold" : "");
    }

    // A bitmap has a size and the place it came from (URL, file, resource); no pixels.
    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(int width, int height, string? source) { Width = width; Height = height; Source = source; }
        public int Width { get; }
        public int Height { get; }
        // Where the image came from (stand-in).
        public string? Source { get; }
        public override string ToString() => Source ?? $"bitmap {Width}x{Height}";
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// The bytes are ignored and the result is always 100x100; Android decodes the data and
        /// returns null for data it cannot decode.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[]? data, int offset, int length) => new(100, 100, $"bytes[{length}]");
        public static Bitmap? DecodeFile(string? pathName) => File.Exists(pathName) ? new(100, 100, pathName) : null;
    }
}

namespace Android.Graphics.Drawables
{
    public enum ShapeType { Rectangle = 0, Oval = 1 }

    public abstract class Drawable : Java.Lang.Object
    {
        // Where the image came from: a resource name, "missing:Name", or a URL (stand-in).
        public string? Source { get; internal set; }
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        /// <summary>
        /// Does nothing here; Android tints the drawable when it is drawn.
        /// </summary>
        public void SetTint(int tintColor) { }
        public Drawable Mutate() => this;
        public override string ToString() => Source ?? GetType().Name;
    }

    public class ColorDrawable(Color color) : Drawable { public Color Color { get; set; } = color; }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Resources? res, Bitmap? bitmap) { Bitmap = bitmap; Source = bitmap?.Source; }
        internal BitmapDrawable(string source) { Source = source; }
        public Bitmap? Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? (int)(24 * Phone.Device.Density);
        public override int IntrinsicHeight => Bitmap?.Height ?? (int)(24 * Phone.Device.Density);
    }

    public class GradientDrawable : Drawable
    {
        public enum Orientation { TopBottom, LeftRight }
        public GradientDrawable() { }
        public GradientDrawable(Orientation orientation, int[]? colors) { GradientColors = colors; }
        public int[]? GradientColors { get; private set; }
        // The fill colour from SetColor (stand-in getter).
        public int? FillColor { get; private set; }
        public float CornerRadius { get; set; }
        public float[]? CornerRadii { get; private set; }
        public int? StrokeColor { get; private set; }
        public ShapeType Shape { get; private set; }
        public void SetColor(int argb) => FillColor = argb;
        public void SetCornerRadius(float radius) => CornerRadius = radius;
        public void SetCornerRadii(float[]? radii) => CornerRadii = radii;
        /// <summary>
        /// The width is dropped and only the colour is kept; Android draws the stroke at that
        /// width.
        /// </summary>
        public void SetStroke(int width, int color) => StrokeColor = color;
        public void SetStroke(int width, int color, float dashWidth, float dashGap) => StrokeColor = color;
        public void SetShape(ShapeType shape) => Shape = shape;
    }

    public class ShapeDrawable : Drawable { }
}

namespace Android.Graphics.Drawables.Shapes
{
    public class OvalShape : Java.Lang.Object { }
}
