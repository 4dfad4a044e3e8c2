/*
 * Text view that shows a string either as plain text or, when it contains a matching opening and
 * closing HTML tag pair, as styled spanned text. The HtmlData setter hides the view for empty
 * input and parses HTML with Html.FromHtml. It then replaces style spans with the core fonts
 * through ChangeFonts, trims trailing whitespace, and installs OGLinkMovementMethod so tapped
 * links open. The extension class holds the tag detection regex, the font replacement and the
 * trimming.
 */
using System;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Java.Lang;

namespace TorbeZo.Android.UI.Views.Text
{
    public class HtmlTextView : TextView
    {
        public HtmlTextView(global::Android.Content.Context context) : base(context)
        {
        }

        public string HtmlData
        {
            set
            {
                // Null or empty input hides the view and returns, leaving whatever Text was set
                // earlier in place.
                Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;

                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // Check if the text contains HTML tags.
                if (!value.HasHtmlTags())
                {
                    //No HTML tags, just set as plain text.
                    Text = value;
                    return;
                }

                ICharSequence? spanned;
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                {
                    // For Android Nougat and above, use the FromHtml(String, int) variant.
                    spanned = Html.FromHtml(value, FromHtmlOptions.ModeLegacy);
                }
                else
                {
                    // For Android Marshmallow and below, use the FromHtml(String) variant.
                    spanned = Html.FromHtml(value);
                }

                // Only a SpannableStringBuilder result has its fonts changed; any other sequence
                // passes through as parsed.
                if (spanned is SpannableStringBuilder builder)
                {
                    spanned = builder.ChangeFonts();
                }

                // Trim trailing whitespace to avoid empty lines at the end.
                spanned = spanned?.TrimTrailingWhiteSpace();

                SetText(new SpannableString(spanned), BufferType.Normal);
                // Only the HTML path installs this movement method, so a plain-text value keeps
                // whichever movement method was set before.
                MovementMethod = new OGLinkMovementMethod();
            }
        }
    }

    public static partial class HtmlTextViewExtensions
    {

        public static SpannableStringBuilder ChangeFonts(this SpannableStringBuilder builder)
        {
            // Collects every CharacterStyle span across the whole text. Only StyleSpans are
            // replaced below; other spans, such as URLSpan, stay as they are.
            var spans = builder.GetSpans(0, builder.Length(), Class.FromType(typeof(CharacterStyle)));

            foreach (var span in spans ?? Array.Empty<Java.Lang.Object>())
            {
                // Start, end and flags are read before RemoveSpan, so the replacement span covers
                // the same range with the same flags.
                var start = builder.GetSpanStart(span);
                var end = builder.GetSpanEnd(span);
                var spanFlags = builder.GetSpanFlags(span);

                if (span is StyleSpan styleSpan)
                {
                    var style = styleSpan.Style;
                    builder.RemoveSpan(span);

                    // Any style other than exactly Bold, including Italic and BoldItalic, maps to
                    // the regular font, so an italic span loses its slant.
                    var typeface = (style == TypefaceStyle.Bold) ? TorbeZo.Core.UI.Fonts.BoldFont.ToFont() : TorbeZo.Core.UI.Fonts.RegularFont.ToFont();
                    builder.SetSpan(new CustomTypefaceSpan(typeface), start, end, spanFlags);
                }
            }

            return builder;
        }

        /// <summary>
        /// Trims trailing whitespace characters from the end of a character sequence.
        /// </summary>
        public static ICharSequence? TrimTrailingWhiteSpace(this ICharSequence? source)
        {
            // Both null and empty input return null rather than an empty sequence.
            var i = source?.Length() ?? 0;
            if (source == null || i == 0)
            {
                return null;
            }

            // Walks backwards until i lands on the last non-whitespace index. For "ab \n" (length
            // 4), i steps through 3 and 2, which are whitespace, and stops at 1, so the result is
            // SubSequence(0, 2), which is "ab".
            while (--i >= 0 && char.IsWhiteSpace(source.CharAt(i)))
            {
                ; // empty
            }

            // For input that is all whitespace, i ends at -1, which gives an empty sequence rather
            // than null.
            return source.SubSequenceFormatted(0, i + 1);
        }

        /// <summary>
        /// Matches an opening tag and a closing tag with the same name, captured in group 1, as in
        /// "&lt;b&gt;x&lt;/b&gt;". A lone "&lt;br&gt;" does not count, and because "." excludes
        /// newlines, the pair must sit on one line.
        /// </summary>
        [GeneratedRegex(@"<\s*([^ >]+)[^>]*>.*?<\s*/\s*\1\s*>")]
        private static partial Regex HtmlRegex();

        public static bool HasHtmlTags(this string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return false;
            }

            return HtmlRegex().IsMatch(input);
        }

    }

}
