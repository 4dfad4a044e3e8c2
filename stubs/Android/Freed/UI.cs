// Stand-in for Freed.Android's view building helpers: ViewBuilder, the fluent layout extensions,
// sizes in dp, text helpers and the conversions of Freed colours, images and fonts.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using global::Freed.Android.UI.ViewProperties;
using global::Freed.Core.UI;

namespace Freed.Android.UI.ViewProperties
{
    public enum XAlign
    {
        Left,
        Center,
        Right,
        Start,
        End
    }

    public enum YAlign
    {
        Top,
        Center,
        Bottom
    }
}

namespace Freed.Android.UI
{
    public static class ViewBuilder
    {
        public const int Match = ViewGroup.LayoutParams.MatchParent;
        public const int Wrap = ViewGroup.LayoutParams.WrapContent;

        public static T CreateView<T>(Context context) where T : View => CreateView<T>(context, Match, Match);

        /// <summary>
        /// A square view.
        /// </summary>
        public static T CreateView<T>(Context context, int size) where T : View => CreateView<T>(context, size, size);

        public static T CreateView<T>(Context context, int width, int height) where T : View
        {
            var view = (T)Activator.CreateInstance(typeof(T), context)!;
            view.LayoutParameters = new ViewGroup.MarginLayoutParams(width, height);
            return view;
        }
    }

    public static class ViewExtensions
    {
        public static int DpToPx(this int dp) => (int)Math.Round(dp * Phone.Device.Density);

        public static float DpToPx(this float dp) => dp * Phone.Device.Density;

        public static T SetWeight<T>(this T view, float weight) where T : View
        {
            if (view.LayoutParameters is LinearLayout.LayoutParams layoutParams)
                layoutParams.Weight = weight;
            else
                view.LayoutParameters = new LinearLayout.LayoutParams(view.LayoutParameters) { Weight = weight };
            view.RequestLayout();
            return view;
        }

        private static ViewGroup.MarginLayoutParams Margins(View view) =>
            view.LayoutParameters as ViewGroup.MarginLayoutParams ?? (ViewGroup.MarginLayoutParams)(view.LayoutParameters = new ViewGroup.MarginLayoutParams(view.LayoutParameters));

        public static T SetMargins<T>(this T view, int all) where T : View => view.SetMargins(all, all, all, all);

        public static T SetMargins<T>(this T view, int horizontal, int vertical) where T : View => view.SetMargins(horizontal, vertical, horizontal, vertical);

        public static T SetMargins<T>(this T view, int left, int top, int right, int bottom) where T : View
        {
            Margins(view).SetMargins(left, top, right, bottom);
            view.RequestLayout();
            return view;
        }

        public static T SetMarginLeft<T>(this T view, int px) where T : View
        {
            var m = Margins(view);
            return view.SetMargins(px, m.TopMargin, m.RightMargin, m.BottomMargin);
        }

        public static T SetMarginTop<T>(this T view, int px) where T : View
        {
            var m = Margins(view);
            return view.SetMargins(m.LeftMargin, px, m.RightMargin, m.BottomMargin);
        }

        public static T SetMarginRight<T>(this T view, int px) where T : View
        {
            var m = Margins(view);
            return view.SetMargins(m.LeftMargin, m.TopMargin, px, m.BottomMargin);
        }

        public static T SetMarginBottom<T>(this T view, int px) where T : View
        {
            var m = Margins(view);
            return view.SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, px);
        }

        public static T SetPadding<T>(this T view, int all) where T : View => view.SetPadding(all, all);

        public static T SetPadding<T>(this T view, int horizontal, int vertical) where T : View
        {
            view.SetPadding(horizontal, vertical, horizontal, vertical);
            return view;
        }

        public static T SetPaddingLeft<T>(this T view, int px) where T : View
        {
            view.SetPadding(px, view.PaddingTop, view.PaddingRight, view.PaddingBottom);
            return view;
        }

        public static T SetPaddingTop<T>(this T view, int px) where T : View
        {
            view.SetPadding(view.PaddingLeft, px, view.PaddingRight, view.PaddingBottom);
            return view;
        }

        public static T SetPaddingRight<T>(this T view, int px) where T : View
        {
            view.SetPadding(view.PaddingLeft, view.PaddingTop, px, view.PaddingBottom);
            return view;
        }

        public static T SetPaddingBottom<T>(this T view, int px) where T : View
        {
            view.SetPadding(view.PaddingLeft, view.PaddingTop, view.PaddingRight, px);
            return view;
        }

        private static RelativeLayout.LayoutParams Rules(View view) =>
            view.LayoutParameters as RelativeLayout.LayoutParams ?? (RelativeLayout.LayoutParams)(view.LayoutParameters = new RelativeLayout.LayoutParams(view.LayoutParameters));

        public static void AlignToParent(this View view, XAlign x, YAlign y)
        {
            var rules = Rules(view);
            rules.AddRule(x switch
            {
                XAlign.Left or XAlign.Start => LayoutRules.AlignParentLeft,
                XAlign.Right or XAlign.End => LayoutRules.AlignParentRight,
                _ => LayoutRules.CenterHorizontal
            });
            rules.AddRule(y switch
            {
                YAlign.Top => LayoutRules.AlignParentTop,
                YAlign.Bottom => LayoutRules.AlignParentBottom,
                _ => LayoutRules.CenterVertical
            });
            view.RequestLayout();
        }

        public static void CenterInParent(this View view)
        {
            Rules(view).AddRule(LayoutRules.CenterInParent);
            view.RequestLayout();
        }

        public static void CenterInParent(this RelativeLayout parent, View child) => child.CenterInParent();

        public static T SetGravity<T>(this T view, GravityFlags gravity) where T : View
        {
            switch (view)
            {
                case LinearLayout linear:
                    linear.SetGravity(gravity);
                    break;
                case TextView text:
                    text.Gravity = gravity;
                    break;
            }
            return view;
        }

        public static T SetOrientation<T>(this T view, Orientation orientation) where T : LinearLayout
        {
            view.Orientation = orientation;
            return view;
        }

        public static T SetBackground<T>(this T view, Drawable drawable) where T : View
        {
            view.Background = drawable;
            return view;
        }

        public static T SetClip<T>(this T view, bool clip) where T : View
        {
            view.ClipToOutline = clip;
            return view;
        }

        public static T AddTo<T>(this T view, ViewGroup parent) where T : View
        {
            parent.AddView(view);
            return view;
        }

        public static T SetColorFilter<T>(this T view, Color color) where T : ImageView
        {
            view.ImageTintList = global::Android.Content.Res.ColorStateList.ValueOf(color);
            return view;
        }

        public static T SetTextColor<T>(this T view, Color color) where T : TextView
        {
            view.SetTextColor(global::Android.Content.Res.ColorStateList.ValueOf(color));
            return view;
        }

        public static Color ToColor<T>(this T color) where T : FreedColor => Base.Mvx.Extensions.UIExtensions.ToColor(color);

        public static void SetCornerRadii(this GradientDrawable drawable, float topLeft, float topRight, float bottomRight, float bottomLeft) =>
            drawable.SetCornerRadii([topLeft, topLeft, topRight, topRight, bottomRight, bottomRight, bottomLeft, bottomLeft]);
    }
}

namespace Freed.Android.Utils
{
    public static class ScreenUtils
    {
        public static int GetScreenWidth() => Phone.Device.ScreenWidth;

        public static int GetScreenHeight() => Phone.Device.ScreenHeight;
    }

    public static class TextUtils
    {
        public static T SetSize<T>(this T view, int sp) where T : TextView
        {
            view.SetTextSize(ComplexUnitType.Sp, sp);
            return view;
        }

        public static T SetFont<T>(this T view, Typeface typeface) where T : TextView
        {
            if (typeface != null)
                view.Typeface = typeface;
            return view;
        }
    }
}

namespace Freed.Android.Base.Mvx.Extensions
{
    public static class UIExtensions
    {
        public static Color ToColor(this FreedColor color) => color == null ? Color.Transparent : Color.Rgb(color.Red, color.Green, color.Blue);

        public static Drawable ToDrawable(this FreedImage image) => image?.Name.ToDrawable();

        /// <summary>
        /// The drawable resource of that name; a missing one shows as missing.
        /// </summary>
        public static Drawable ToDrawable(this string drawableName)
        {
            var resources = global::Android.App.Application.Context.Resources;
            return resources.GetDrawable(resources.GetIdentifier(drawableName, "drawable", Phone.Device.PackageName));
        }

        public static Typeface ToFont(this string fontName)
        {
            var resources = global::Android.App.Application.Context.Resources;
            return resources.GetFont(resources.GetIdentifier(fontName, "font", Phone.Device.PackageName));
        }

        public static int GetIdentifier(this string name, string defType) =>
            global::Android.App.Application.Context.Resources.GetIdentifier(name, defType, Phone.Device.PackageName);

        public static void SetTextColor(this TextView view, Color color) =>
            view.SetTextColor(global::Android.Content.Res.ColorStateList.ValueOf(color));
    }

    /// <summary>
    /// A stable view id per name.
    /// </summary>
    public static class ResourceIdUtils
    {
        private static readonly Dictionary<string, int> Ids = new();

        public static int Id(this string name)
        {
            lock (Ids)
            {
                if (!Ids.TryGetValue(name, out var id))
                    Ids[name] = id = View.GenerateViewId();
                return id;
            }
        }
    }

    public class CustomTypefaceSpan(Typeface typeface) : MetricAffectingSpan
    {
        public Typeface Typeface { get; } = typeface;
    }
}
