// Stand-in for Android.Widget (Mono.Android): views that hold state (text, hint, checked, image source) and draw
// nothing; text watchers, check changes and clicks really fire. Layouts measure with a simple model.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Phone;
using ICharSequence = Java.Lang.ICharSequence;

namespace Android.Widget;

/// <summary>
/// Leaf views report their size through ContentSize overrides and their text form through
/// ScreenText, while layouts measure and place children themselves. LinearLayout stacks children
/// along its orientation, while RelativeLayout and GridLayout keep their rules and cell specs
/// without applying them.
/// </summary>
public enum Orientation { Horizontal = 0, Vertical = 1 }
public enum ToastLength { Short = 0, Long = 1 }

public class FrameLayout : ViewGroup
{
    public FrameLayout(Context? context) : base(context) { }
    protected FrameLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    protected override bool CheckLayoutParams(ViewGroup.LayoutParams? p) => p is LayoutParams;
    protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(-1, -1);
    protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams? p) => new LayoutParams(p);
    public new class LayoutParams : MarginLayoutParams
    {
        public LayoutParams(int width, int height) : base(width, height) { }
        public LayoutParams(ViewGroup.LayoutParams? source) : base(source) { }
        public GravityFlags Gravity { get; set; }
    }
}

public class LinearLayout : ViewGroup
{
    private Orientation _orientation;
    public LinearLayout(Context? context) : base(context) { }
    protected LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public Orientation Orientation { get => _orientation; set { _orientation = value; RequestLayout(); } }
    public float WeightSum { get; set; } = -1;
    internal GravityFlags GravityValue { get; private set; }
    // Returns the layout itself (Freed's fluent chains continue on it, inventory §0.1).
    public LinearLayout SetGravity(GravityFlags gravity) { GravityValue = gravity; return this; }
    protected override bool CheckLayoutParams(ViewGroup.LayoutParams? p) => p is LayoutParams;
    protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(Orientation == Orientation.Vertical ? -1 : -2, -2);
    protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams? p) => new LayoutParams(p);

    // Children stacked along the orientation; weighted children share what is left.
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        var vertical = Orientation == Orientation.Vertical;
        int mainSpec = vertical ? heightMeasureSpec : widthMeasureSpec, crossSpec = vertical ? widthMeasureSpec : heightMeasureSpec;
        int mainPad = vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight, crossPad = vertical ? PaddingLeft + PaddingRight : PaddingTop + PaddingBottom;
        var bounded = MeasureSpec.GetMode(mainSpec) != MeasureSpecMode.Unspecified;
        int total = 0, cross = 0;
        float weights = 0;
        void Put(View c, int cs, int ms) { if (vertical) c.Measure(cs, ms); else c.Measure(ms, cs); }
        (int Main, int Cross) Sizes(View c) { var m = Margins(c); return vertical ? (m.T + m.B, m.L + m.R) : (m.L + m.R, m.T + m.B); }
        foreach (var c in Shown)
        {
            var lp = c.LayoutParameters as LayoutParams ?? new LayoutParams(c.LayoutParameters);
            var (mm, cm) = Sizes(c);
            var mainDim = vertical ? lp.Height : lp.Width;
            weights += Math.Max(0, lp.Weight);
            if (lp.Weight > 0 && mainDim == 0 && bounded) { total += mm; continue; }
            Put(c, GetChildMeasureSpec(crossSpec, crossPad + cm, vertical ? lp.Width : lp.Height), GetChildMeasureSpec(mainSpec, mainPad + mm + total, mainDim));
            total += (vertical ? c.MeasuredHeight : c.MeasuredWidth) + mm;
            cross = Math.Max(cross, (vertical ? c.MeasuredWidth : c.MeasuredHeight) + cm);
        }
        if (weights > 0 && bounded)
        {
            var left = Math.Max(0, MeasureSpec.GetSize(mainSpec) - mainPad - total);
            foreach (var c in Shown)
            {
                if (c.LayoutParameters is not LayoutParams { Weight: > 0 } lp) continue;
                var (_, cm) = Sizes(c);
                var share = (int)(left * lp.Weight / (WeightSum > 0 ? WeightSum : weights));
                var size = ((vertical ? lp.Height : lp.Width) == 0 ? 0 : vertical ? c.MeasuredHeight : c.MeasuredWidth) + share;
                Put(c, GetChildMeasureSpec(crossSpec, crossPad + cm, vertical ? lp.Width : lp.Height), Exactly(size));
                total += share;
                cross = Math.Max(cross, (vertical ? c.MeasuredWidth : c.MeasuredHeight) + cm);
            }
        }
        var mainSize = Resolve(Math.Max(total + mainPad, vertical ? MinimumHeight : MinimumWidth), mainSpec);
        var crossSize = Resolve(Math.Max(cross + crossPad, vertical ? MinimumWidth : MinimumHeight), crossSpec);
        if (vertical) SetMeasuredDimension(crossSize, mainSize); else SetMeasuredDimension(mainSize, crossSize);
        if (MeasureSpec.GetMode(crossSpec) == MeasureSpecMode.Exactly) return;
        foreach (var c in Shown)
            if ((vertical ? c.LayoutParameters?.Width : c.LayoutParameters?.Height) == -1)
                Put(c, Exactly(crossSize - crossPad - Sizes(c).Cross), Exactly(vertical ? c.MeasuredHeight : c.MeasuredWidth));
    }

    /// <summary>
    /// Children are placed one after another from the top-left padding corner. The layout's gravity
    /// and each child's gravity are ignored, unlike Android, which positions children by gravity.
    /// </summary>
    protected override void OnLayout(bool changed, int l, int t, int r, int b)
    {
        int x = PaddingLeft, y = PaddingTop;
        foreach (var c in Shown)
        {
            var m = Margins(c);
            c.DoLayout(x + m.L, y + m.T, x + m.L + c.MeasuredWidth, y + m.T + c.MeasuredHeight);
            if (Orientation == Orientation.Vertical) y += c.MeasuredHeight + m.T + m.B; else x += c.MeasuredWidth + m.L + m.R;
        }
    }

    public new class LayoutParams : MarginLayoutParams
    {
        public LayoutParams(int width, int height) : base(width, height) { }
        public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
        public LayoutParams(ViewGroup.LayoutParams? source) : base(source) { if (source is LayoutParams l) { Weight = l.Weight; Gravity = l.Gravity; } }
        public float Weight { get; set; }
        public GravityFlags Gravity { get; set; }
    }
}

public enum LayoutRules { LeftOf, RightOf, Above, Below, AlignBaseline, AlignLeft, AlignTop, AlignRight, AlignBottom, AlignParentLeft, AlignParentTop, AlignParentRight, AlignParentBottom, CenterInParent, CenterHorizontal, CenterVertical, StartOf, EndOf, AlignStart, AlignEnd, AlignParentStart, AlignParentEnd }

// Measured like a frame (the relative rules are kept, not applied).
public class RelativeLayout : ViewGroup
{
    public const int True = -1;
    public RelativeLayout(Context? context) : base(context) { }
    protected RelativeLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    /// <summary>
    /// The gravity is dropped in this stub, unlike Android, which stores it and uses it to position
    /// children.
    /// </summary>
    public void SetGravity(GravityFlags gravity) { }
    protected override bool CheckLayoutParams(ViewGroup.LayoutParams? p) => p is LayoutParams;
    protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams? p) => new LayoutParams(p);
    public new class LayoutParams : MarginLayoutParams
    {
        private readonly int[] _rules = new int[22];
        public LayoutParams(int width, int height) : base(width, height) { }
        public LayoutParams(ViewGroup.LayoutParams? source) : base(source) { if (source is LayoutParams r) r._rules.CopyTo(_rules, 0); }
        public void AddRule([GeneratedEnum] LayoutRules verb) => _rules[(int)verb] = True;
        public void AddRule([GeneratedEnum] LayoutRules verb, int subject) => _rules[(int)verb] = subject;
        public void RemoveRule([GeneratedEnum] LayoutRules verb) => _rules[(int)verb] = 0;
        public int[] GetRules() => (int[])_rules.Clone();
    }
}

public class ScrollView : FrameLayout
{
    public ScrollView(Context? context) : base(context) { }
    /// <summary>
    /// Only stored in this stub. On Android, a true value stretches a shorter child to fill the
    /// viewport height.
    /// </summary>
    public bool FillViewport { get; set; }
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        base.OnMeasure(widthMeasureSpec, Unspecified);
        SetMeasuredDimension(MeasuredWidth, Resolve(MeasuredHeight, heightMeasureSpec));
    }
}

// Measured like a frame; the cell specs are kept.
public class GridLayout : ViewGroup
{
    public GridLayout(Context? context) : base(context) { }
    public int RowCount { get; set; }
    public int ColumnCount { get; set; }
    protected override bool CheckLayoutParams(ViewGroup.LayoutParams? p) => p is LayoutParams;
    protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams();
    protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams? p) => new LayoutParams(p);
    /// <summary>
    /// In this stub, both overloads ignore the alignment, and the second ignores the span size.
    /// Android records both in the spec.
    /// </summary>
    public static Spec InvokeSpec(int start, Alignment? alignment) => new(start);
    public static Spec InvokeSpec(int start, int size, Alignment? alignment) => new(start);
    public static Alignment Center { get; } = new();
    public static Alignment TopAlighment { get; } = new();
    public static Alignment LeftAlighment { get; } = new();

    public sealed class Spec(int start) : Java.Lang.Object { internal int Start { get; } = start; }
    public sealed class Alignment : Java.Lang.Object { }
    public new class LayoutParams : MarginLayoutParams
    {
        public LayoutParams() : base(-2, -2) { }
        public LayoutParams(Spec? rowSpec, Spec? columnSpec) : this() { RowSpec = rowSpec; ColumnSpec = columnSpec; }
        public LayoutParams(ViewGroup.LayoutParams? source) : base(source) { if (source is LayoutParams g) (RowSpec, ColumnSpec) = (g.RowSpec, g.ColumnSpec); }
        public Spec? RowSpec { get; set; }
        public Spec? ColumnSpec { get; set; }
    }
}

// Text on screen. The text watchers fire on every change of the text, as on Android.
public class TextView : View
{
    private string _text = "";
    private ICharSequence? _formatted;
    private readonly List<ITextWatcher> _watchers = new();
    private float _sizePx = 14 * Device.Density;
    public TextView(Context? context) : base(context) { }
    protected TextView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

    public string? Text { get => _text; set => Change(value ?? "", null); }
    public ICharSequence? TextFormatted { get => _formatted ?? new Java.Lang.String(_text); set => Change(value?.ToString() ?? "", value); }
    public void SetText(ICharSequence? text, BufferType type) => Change(text?.ToString() ?? "", text);
    public int Length() => _text.Length;

    private void Change(string value, ICharSequence? formatted)
    {
        var old = _text;
        foreach (var w in _watchers.ToList()) w.BeforeTextChanged(new Java.Lang.String(old), 0, old.Length, value.Length);
        (_text, _formatted) = (value, formatted);
        OnTextSet(value);
        RequestLayout();
        if (_watchers.Count == 0 && TextChanged == null && AfterTextChanged == null) return;
        var seq = new Java.Lang.String(value);
        foreach (var w in _watchers.ToList()) w.OnTextChanged(seq, 0, old.Length, value.Length);
        TextChanged?.Invoke(this, new TextChangedEventArgs(seq, 0, old.Length, value.Length));
        // Watchers get a fresh copy of the text, so edits they make to it never reach the view. On
        // Android, an EditText passes its own Editable, and changes made there show up in the
        // field.
        var editable = new SpannableStringBuilder(value);
        foreach (var w in _watchers.ToList()) w.AfterTextChanged(editable);
        AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(editable));
    }
    internal virtual void OnTextSet(string text) { }

    public event EventHandler<TextChangedEventArgs>? TextChanged;
    public event EventHandler<AfterTextChangedEventArgs>? AfterTextChanged;
    public void AddTextChangedListener(ITextWatcher? watcher) { if (watcher != null) _watchers.Add(watcher); }
    public void RemoveTextChangedListener(ITextWatcher? watcher) { if (watcher != null) _watchers.Remove(watcher); }

    public string? Hint { get; set; }
    public GravityFlags Gravity { get; set; }
    public TextUtils.TruncateAt? Ellipsize { get; set; }
    public int MaxLines { get; private set; } = -1;
    public void SetMaxLines(int maxLines) { MaxLines = maxLines; RequestLayout(); }
    /// <summary>
    /// Passing false does nothing here, unlike Android, which lifts the one-line limit again.
    /// </summary>
    public void SetSingleLine(bool singleLine) { if (singleLine) SetMaxLines(1); }
    public float TextSize { get => _sizePx; set => SetTextSize(ComplexUnitType.Sp, value); }
    public void SetTextSize(ComplexUnitType unit, float size) { _sizePx = TypedValue.ApplyDimension(unit, size, null); RequestLayout(); }
    public Typeface? Typeface { get; set; } = Typeface.Default;
    public void SetTypeface(Typeface? tf) => Typeface = tf;
    public int CurrentTextColor { get; private set; } = unchecked((int)0xFF757575);
    // Protected so that calls on other views bind to Freed's fluent SetTextColor extension (inventory §0.1).
    protected void SetTextColor(Color color) => CurrentTextColor = color;
    public void SetTextColor(ColorStateList? colors) => CurrentTextColor = colors?.DefaultColor ?? CurrentTextColor;
    /// <summary>
    /// The hint and highlight colours are ignored in this stub. Android keeps and draws them.
    /// </summary>
    public void SetHintTextColor(Color color) { }
    public void SetHighlightColor(Color color) { }
    public IMovementMethod? MovementMethod { get; set; }
    public int TotalPaddingLeft => PaddingLeft;
    public int TotalPaddingTop => PaddingTop;
    // Text layout: one line, one horizontal pixel per character (enough to map a tap to an offset).
    public Layout? Layout => new(this);

    /// <summary>
    /// Size is estimated rather than measured from font metrics as on Android. Each character is
    /// half the text size wide, and each line is 1.25 times the text size tall. For example, a 28
    /// px size and 10 characters give 140 px in width and 35 px per line.
    /// </summary>
    internal override (int Width, int Height) ContentSize(int widthSpec)
    {
        var shown = _text.Length > 0 ? _text : Hint ?? "";
        var charW = Math.Max(1, _sizePx * 0.5f);
        var padW = PaddingLeft + PaddingRight;
        var avail = MeasureSpec.GetMode(widthSpec) == MeasureSpecMode.Unspecified ? int.MaxValue : Math.Max(1, MeasureSpec.GetSize(widthSpec) - padW);
        int lines = 0, widest = 0;
        foreach (var para in shown.Split('\n'))
        {
            var w = (int)Math.Ceiling(para.Length * charW);
            widest = Math.Max(widest, w);
            lines += Math.Max(1, (int)Math.Ceiling(w / (double)avail));
        }
        if (MaxLines > 0) lines = Math.Min(lines, MaxLines);
        return (Math.Min(widest, avail) + padW, lines * (int)Math.Ceiling(_sizePx * 1.25f) + PaddingTop + PaddingBottom);
    }
    internal override string? ScreenText() => _text.Length == 0 ? null : _text;
}

public class EditText : TextView
{
    private InputTypes _inputType = InputTypes.ClassText;
    public EditText(Context? context) : base(context) { Focusable = true; }
    // A password type turns masking on, as Android's setInputType does.
    public InputTypes InputType
    {
        get => _inputType;
        set
        {
            var was = IsPassword(_inputType);
            _inputType = value;
            if (IsPassword(value)) TransformationMethod = PasswordTransformationMethod.Instance;
            else if (was && TransformationMethod is PasswordTransformationMethod) TransformationMethod = null;
        }
    }
    private static bool IsPassword(InputTypes t) => ((int)t & 0xF) == (int)InputTypes.ClassText && ((int)t & 0xFF0) is (int)InputTypes.TextVariationPassword or (int)InputTypes.TextVariationWebPassword;
    public ImeAction ImeOptions { get; set; }
    public ITransformationMethod? TransformationMethod { get; set; }
    public int SelectionStart { get; private set; }
    /// <summary>
    /// Out-of-range indices are clamped here. Android throws an IndexOutOfBoundsException instead.
    /// </summary>
    public void SetSelection(int index) => SelectionStart = Math.Clamp(index, 0, Length());
    internal override void OnTextSet(string text) => SelectionStart = Math.Min(SelectionStart, text.Length);
    internal override string? ScreenText() => $"[input] {Hint}: {(TransformationMethod is PasswordTransformationMethod ? new string('*', Length()) : Text)}";
}

public class Button : TextView
{
    public Button(Context? context) : base(context) { }
    internal override bool DefaultClickable => true;
    internal override string? ScreenText() => $"[button] {Text}";
}

public abstract class CompoundButton : Button
{
    private bool _checked;
    protected CompoundButton(Context? context) : base(context) { }
    public bool Checked
    {
        get => _checked;
        set { if (_checked == value) return; _checked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
    }
    public virtual void Toggle() => Checked = !Checked;
    public ColorStateList? ButtonTintList { get; set; }
    public event EventHandler<CheckedChangeEventArgs>? CheckedChange;
    // A tap toggles, then runs the click handlers.
    public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }
    internal override string? ScreenText() => $"[{(Checked ? "x" : " ")}] {Text}";
    public class CheckedChangeEventArgs(bool isChecked) : EventArgs { public bool IsChecked { get; } = isChecked; }
}

public class CheckBox(Context? context) : CompoundButton(context);
public class RadioButton(Context? context) : CompoundButton(context) { public override void Toggle() => Checked = true; }

public class ImageView : View
{
    public ImageView(Context? context) : base(context) { }
    protected ImageView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public Drawable? Drawable { get; private set; }
    public void SetImageDrawable(Drawable? drawable) { Drawable = drawable; RequestLayout(); }
    public void SetImageBitmap(Bitmap? bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(Context.Resources, bm));
    public void SetImageResource(int resId) => SetImageDrawable(Context.Resources.GetDrawable(resId));
    /// <summary>
    /// This and SetScaleType are ignored in this stub. Android uses them when it sizes and scales
    /// the image.
    /// </summary>
    public void SetAdjustViewBounds(bool adjustViewBounds) { }
    public void SetScaleType(ScaleType? scaleType) { }
    public ColorStateList? ImageTintList { get; set; }
    // Protected so that calls on other views bind to Freed's fluent SetColorFilter extension (inventory §0.1).
    protected void SetColorFilter(Color color) => ImageTintList = ColorStateList.ValueOf(color);
    internal override (int Width, int Height) ContentSize(int widthSpec) =>
        (Math.Max(0, Drawable?.IntrinsicWidth ?? 0) + PaddingLeft + PaddingRight, Math.Max(0, Drawable?.IntrinsicHeight ?? 0) + PaddingTop + PaddingBottom);
    internal override string? ScreenText() => Drawable?.Source is { } s ? $"(image {s})" : Drawable is BitmapDrawable { Bitmap: { } b } ? $"(image {b})" : null;

    public sealed class ScaleType : Java.Lang.Object
    {
        private ScaleType() { }
        public static ScaleType CenterCrop { get; } = new();
        public static ScaleType FitCenter { get; } = new();
    }
}

public class ProgressBar : View
{
    public ProgressBar(Context? context) : base(context) { }
    public bool Indeterminate { get; set; }
    /// <summary>
    /// Any value is stored as given. Android clamps progress to the range from zero to Max.
    /// </summary>
    public int Progress { get; set; }
    public int Max { get; set; } = 100;
    internal override (int Width, int Height) ContentSize(int widthSpec) => ((int)(48 * Device.Density), (int)(48 * Device.Density));
    internal override string? ScreenText() => Indeterminate ? "(loading)" : $"(progress {Progress}/{Max})";
}

// A toast is printed by the phone when shown.
public class Toast : Java.Lang.Object
{
    private readonly string? _text;
    private Toast(string? text) { _text = text; }
    /// <summary>
    /// The context and duration are ignored. On Android, the duration sets how long the toast stays
    /// on screen.
    /// </summary>
    public static Toast MakeText(Context? context, string? text, [GeneratedEnum] ToastLength duration) => new(text);
    public void Show() => Device.Print("[toast] " + _text);
}
