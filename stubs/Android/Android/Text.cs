// Stand-in for Android.Text (+ .Method, .Style), Android.Animation and Android.Views.Animations (Mono.Android): spanned
// text with a small HTML reader, link taps, password masking, and animators that run at once to their end value.
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Math = System.Math;
using Object = Java.Lang.Object;
using StringBuilder = System.Text.StringBuilder;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x1, ClassNumber = 0x2, ClassPhone = 0x3, NumberFlagDecimal = 0x2000, TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80, TextVariationWebPassword = 0xE0, TextFlagCapSentences = 0x4000, TextFlagMultiLine = 0x20000, TextFlagNoSuggestions = 0x80000
    }
    public enum SpanTypes { InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveExclusive = 33, ExclusiveInclusive = 34 }
    public enum FromHtmlOptions { ModeLegacy = 0, ModeCompact = 63 }

    public interface ITextWatcher
    {
        void AfterTextChanged(IEditable? s);
        void BeforeTextChanged(ICharSequence? s, int start, int count, int after);
        void OnTextChanged(ICharSequence? s, int start, int before, int count);
    }

    public class TextChangedEventArgs(ICharSequence text, int start, int before, int after) : EventArgs
    {
        public ICharSequence Text { get; } = text;
        public int Start { get; } = start;
        public int BeforeCount { get; } = before;
        public int AfterCount { get; } = after;
    }

    public class AfterTextChangedEventArgs(IEditable? editable) : EventArgs { public IEditable? Editable { get; } = editable; }

    public interface ISpanned : ICharSequence
    {
        Object[]? GetSpans(int start, int end, Class? type);
        int GetSpanStart(Object? tag);
        int GetSpanEnd(Object? tag);
        SpanTypes GetSpanFlags(Object? tag);
    }

    public interface ISpannable : ISpanned
    {
        void SetSpan(Object? what, int start, int end, [GeneratedEnum] SpanTypes flags);
        void RemoveSpan(Object? what);
    }

    public interface IEditable : ISpannable { }

    // Text with spans (style, link, typeface) over ranges.
    public abstract class SpannableBase : Object, ISpannable
    {
        private protected readonly StringBuilder Chars = new();
        private protected readonly List<(Object What, int Start, int End, SpanTypes Flags)> Spans = new();
        private protected SpannableBase(ICharSequence? source) { if (source != null) Add(source); }
        private protected void Add(ICharSequence source)
        {
            var at = Chars.Length;
            Chars.Append(source.ToString());
            if (source is ISpanned s)
                foreach (var span in s.GetSpans(0, source.Length(), null) ?? [])
                    Spans.Add((span, at + s.GetSpanStart(span), at + s.GetSpanEnd(span), s.GetSpanFlags(span)));
        }
        public int Length() => Chars.Length;
        public char CharAt(int index) => Chars[index];
        public ICharSequence? SubSequenceFormatted(int start, int end)
        {
            var sub = new SpannableStringBuilder(Chars.ToString(start, end - start));
            foreach (var s in Spans.Where(s => s.End > start && s.Start < end)) sub.SetSpan(s.What, Math.Max(0, s.Start - start), Math.Min(end, s.End) - start, s.Flags);
            return sub;
        }
        public Object[]? GetSpans(int start, int end, Class? type) =>
            Spans.Where(s => (type == null || type.IsInstance(s.What)) && s.Start <= end && s.End >= start && (start == end || s.Start < end && s.End > start)).Select(s => s.What).ToArray();
        private int Index(Object? tag) => Spans.FindIndex(s => s.What == tag);
        public int GetSpanStart(Object? tag) => Index(tag) is var i and >= 0 ? Spans[i].Start : -1;
        public int GetSpanEnd(Object? tag) => Index(tag) is var i and >= 0 ? Spans[i].End : -1;
        public SpanTypes GetSpanFlags(Object? tag) => Index(tag) is var i and >= 0 ? Spans[i].Flags : 0;
        /// <summary>
        /// No range check is made here, whereas Android throws IndexOutOfBoundsException when start
        /// or end lies outside the text or end comes before start.
        /// </summary>
        public void SetSpan(Object? what, int start, int end, [GeneratedEnum] SpanTypes flags) { if (what == null) return; RemoveSpan(what); Spans.Add((what, start, end, flags)); }
        public void RemoveSpan(Object? what) => Spans.RemoveAll(s => s.What == what);
        public override string ToString() => Chars.ToString();
        public IEnumerator<char> GetEnumerator() => Chars.ToString().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class SpannableString(ICharSequence? source) : SpannableBase(source);

    public class SpannableStringBuilder : SpannableBase, IEditable
    {
        public SpannableStringBuilder() : base(null) { }
        public SpannableStringBuilder(string? text) : base(new Java.Lang.String(text)) { }
        /// <summary>
        /// Spans never grow on this append, whereas in Android a span with an inclusive end that
        /// reaches the old end of the text stretches over the appended text.
        /// </summary>
        public SpannableStringBuilder Append(string? text) { Chars.Append(text); return this; }
        public SpannableStringBuilder Append(ICharSequence? text) { if (text != null) Add(text); return this; }
    }

    public class TextUtils
    {
        public enum TruncateAt { Start, Middle, End, Marquee }
        public static bool IsEmpty(string? str) => string.IsNullOrEmpty(str);
    }

    public class TextPaint : Paint { }

    // Text layout of a TextView: one line, one horizontal pixel per character offset.
    public class Layout : Object
    {
        private readonly TextView _view;
        internal Layout(TextView view) { _view = view; }
        public int GetLineForVertical(int vertical) => 0;
        public int GetOffsetForHorizontal(int line, float horiz) => Math.Clamp((int)horiz, 0, _view.Length());
    }

    // Reads the HTML the app shows: b/strong, i/em, a href, br, p, div, h1-h4, ul/ol/li; other tags are dropped.
    public static class Html
    {
        public static ISpanned? FromHtml(string? source) => FromHtml(source, FromHtmlOptions.ModeLegacy);
        /// <summary>
        /// flags is ignored, so p, ul and ol always leave a blank line (two newlines), whereas
        /// Android's compact mode separates block elements with a single newline.
        /// </summary>
        public static ISpanned? FromHtml(string? source, [GeneratedEnum] FromHtmlOptions flags)
        {
            var result = new SpannableStringBuilder();
            var open = new List<(string Tag, int Start, string? Href)>();
            var text = new StringBuilder();
            var html = source ?? "";
            void Flush()
            {
                var t = System.Net.WebUtility.HtmlDecode(Regex.Replace(text.ToString(), @"\s+", " "));
                var s = result.ToString();
                if (t.StartsWith(' ') && (s.Length == 0 || s.EndsWith('\n') || s.EndsWith(' '))) t = t[1..];
                result.Append(t);
                text.Clear();
            }
            void Break(int count) { var s = result.ToString(); if (s.Length > 0) for (var k = s.Length - s.TrimEnd('\n').Length; k < count; k++) result.Append("\n"); }
            for (var i = 0; i < html.Length;)
            {
                var close = html[i] == '<' ? html.IndexOf('>', i) : -1;
                if (close < 0) { text.Append(html[i++]); continue; }
                Flush();
                var tag = html[(i + 1)..close].Trim();
                i = close + 1;
                var end = tag.StartsWith('/');
                var name = new string(tag.TrimStart('/').TakeWhile(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
                if (name == "br") { result.Append("\n"); continue; }
                if (name is "p" or "div" or "h1" or "h2" or "h3" or "h4" or "ul" or "ol") { Break(name is "p" or "ul" or "ol" ? 2 : 1); continue; }
                if (name == "li") { if (!end) { Break(1); result.Append("• "); } continue; }
                if (!end)
                {
                    var href = Regex.Match(tag, "href\\s*=\\s*[\"']([^\"']*)[\"']");
                    open.Add((name, result.Length(), href.Success ? System.Net.WebUtility.HtmlDecode(href.Groups[1].Value) : null));
                    continue;
                }
                var idx = open.FindLastIndex(o => o.Tag == name);
                if (idx < 0) continue;
                var o = open[idx];
                open.RemoveAt(idx);
                Object? span = name switch
                {
                    "b" or "strong" => new Style.StyleSpan(TypefaceStyle.Bold),
                    "i" or "em" => new Style.StyleSpan(TypefaceStyle.Italic),
                    "a" when o.Href != null => new Style.URLSpan(o.Href),
                    _ => null
                };
                if (span != null && result.Length() > o.Start) result.SetSpan(span, o.Start, result.Length(), SpanTypes.ExclusiveExclusive);
            }
            Flush();
            return result;
        }
    }
}

namespace Android.Graphics
{
    public class Paint : Java.Lang.Object
    {
        public Typeface? Typeface { get; private set; }
        public Typeface? SetTypeface(Typeface? typeface) => Typeface = typeface;
        public bool FakeBoldText { get; set; }
        public float TextSkewX { get; set; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod { bool OnTouchEvent(TextView? widget, ISpannable? buffer, MotionEvent? e); }
    public interface ITransformationMethod { }

    // A tap (up) on a link span clicks it.
    public class LinkMovementMethod : Object, IMovementMethod
    {
        public static LinkMovementMethod Instance { get; } = new();
        public virtual bool OnTouchEvent(TextView? widget, ISpannable? buffer, MotionEvent? e)
        {
            if (widget == null || buffer == null || e?.Action != MotionEventActions.Up) return false;
            var off = widget.Layout!.GetOffsetForHorizontal(0, e.GetX() - widget.TotalPaddingLeft + widget.ScrollX);
            if (buffer.GetSpans(off, off, Class.FromType(typeof(Style.ClickableSpan))) is not { Length: > 0 } link) return false;
            ((Style.ClickableSpan)link[0]).OnClick(widget);
            return true;
        }
    }

    public class PasswordTransformationMethod : Object, ITransformationMethod { public static PasswordTransformationMethod Instance { get; } = new(); }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Object { public virtual void UpdateDrawState(TextPaint? tp) { } }
    public abstract class MetricAffectingSpan : CharacterStyle { public virtual void UpdateMeasureState(TextPaint textPaint) { } }
    public class StyleSpan(TypefaceStyle style) : MetricAffectingSpan { public TypefaceStyle Style { get; } = style; }
    public abstract class ClickableSpan : CharacterStyle { public abstract void OnClick(View widget); }

    // A link; clicking it opens the URL in another app (the phone prints it).
    public class URLSpan(string? url) : ClickableSpan
    {
        public string? URL { get; } = url;
        public override void OnClick(View widget) => widget.Context.StartActivity(new Android.Content.Intent(Android.Content.Intent.ActionView, Android.Net.Uri.Parse(URL)));
    }
}

namespace Android.Animation
{
    public interface ITimeInterpolator { float GetInterpolation(float input); }

    // Animators run at once: Start fires start, the first and the last value, then end.
    public abstract class Animator : Object
    {
        private readonly List<IAnimatorListener> _listeners = new();
        public long StartDelay { get; set; }
        public long Duration { get; set; } = 300;
        public bool IsRunning { get; private set; }
        public event EventHandler? AnimationEnd;
        public void AddListener(IAnimatorListener? listener) { if (listener != null) _listeners.Add(listener); }
        public void SetInterpolator(ITimeInterpolator? value) { }
        /// <summary>
        /// Duration, StartDelay and the interpolator are never read, so the start, update and end
        /// callbacks all run before Start returns, whereas Android delivers them later on the
        /// looper.
        /// </summary>
        public virtual void Start()
        {
            IsRunning = true;
            foreach (var l in _listeners.ToList()) l.OnAnimationStart(this);
            Run();
            End();
        }
        private protected virtual void Run() { }
        /// <summary>
        /// End on an animator that is not running does nothing here, whereas Android's
        /// ValueAnimator.end then starts it, jumps to the end value and fires the listeners.
        /// </summary>
        public void End()
        {
            if (!IsRunning) return;
            IsRunning = false;
            foreach (var l in _listeners.ToList()) l.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, EventArgs.Empty);
        }
        public void Cancel() { if (!IsRunning) return; foreach (var l in _listeners.ToList()) l.OnAnimationCancel(this); End(); }

        public interface IAnimatorListener
        {
            void OnAnimationStart(Animator? animation);
            void OnAnimationEnd(Animator? animation);
            void OnAnimationCancel(Animator? animation);
            void OnAnimationRepeat(Animator? animation);
        }
    }

    public class ValueAnimator : Animator
    {
        private readonly List<IAnimatorUpdateListener> _updates = new();
        private object[] _values = [];
        public static ValueAnimator? OfInt(params int[] values) => new() { _values = values.Cast<object>().ToArray() };
        public static ValueAnimator? OfFloat(params float[] values) => new() { _values = values.Cast<object>().ToArray() };
        public ValueAnimator SetDuration(long duration) { Duration = duration; return this; }
        // The current value, boxed (int for OfInt, float for OfFloat).
        public object? AnimatedValue { get; private set; }
        public event EventHandler<AnimatorUpdateEventArgs>? Update;
        public void AddUpdateListener(IAnimatorUpdateListener? listener) { if (listener != null) _updates.Add(listener); }
        private protected override void Run()
        {
            if (_values.Length == 0) return;
            foreach (var value in new[] { _values[0], _values[^1] })
            {
                AnimatedValue = value;
                foreach (var l in _updates.ToList()) l.OnAnimationUpdate(this);
                Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
            }
        }
        public interface IAnimatorUpdateListener { void OnAnimationUpdate(ValueAnimator? animation); }
        public class AnimatorUpdateEventArgs(ValueAnimator animation) : EventArgs { public ValueAnimator Animation { get; } = animation; }
    }
}

namespace Android.Views.Animations
{
    public class LinearInterpolator : Java.Lang.Object, Android.Animation.ITimeInterpolator { public float GetInterpolation(float input) => input; }
}
