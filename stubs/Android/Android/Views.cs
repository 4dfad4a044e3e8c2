// Stand-in for Android.Views (Mono.Android): views hold state, measure with a simple
// model (screen 1080x1920, density 3) and draw nothing; clicks, focus and layout listeners really fire.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Phone;

namespace Android.Views;

public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
public enum Keycode { Back = 4, Enter = 66 }
public enum KeyEventActions { Down = 0, Up = 1 }
public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }
public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000, AtMost = unchecked((int)0x80000000) }
public enum OverScrollMode { Always = 0, IfContentScrolls = 1, Never = 2 }
public enum SoftInput { StateHidden = 2, AdjustResize = 0x10, AdjustPan = 0x20 }
[Flags] public enum GravityFlags { NoGravity = 0, CenterHorizontal = 0x1, Left = 0x3, Right = 0x5, CenterVertical = 0x10, Center = 0x11, Top = 0x30, Bottom = 0x50, Start = 0x800003, End = 0x800005 }
[Flags] public enum WindowManagerFlags { DimBehind = 0x2, LayoutNoLimits = 0x200, Fullscreen = 0x400, TranslucentStatus = 0x4000000, TranslucentNavigation = 0x8000000, DrawsSystemBarBackgrounds = unchecked((int)0x80000000) }
[Flags] public enum SystemUiFlags { Visible = 0, LightNavigationBar = 0x10, LayoutStable = 0x100, LayoutHideNavigation = 0x200, LayoutFullscreen = 0x400, LightStatusBar = 0x2000 }

public interface IViewParent { IViewParent? Parent { get; } }

public interface IViewManager
{
    void AddView(View? view, ViewGroup.LayoutParams? @params);
    void UpdateViewLayout(View? view, ViewGroup.LayoutParams? @params);
    void RemoveView(View? view);
}

public class KeyEvent(KeyEventActions action, Keycode code) : Java.Lang.Object
{
    public KeyEventActions Action { get; } = action;
    public Keycode KeyCode { get; } = code;
}

public class MotionEvent : Java.Lang.Object
{
    private readonly float _x, _y;
    private MotionEvent(MotionEventActions action, float x, float y) { Action = action; _x = x; _y = y; }
    public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new(action, x, y);
    public MotionEventActions Action { get; }
    public float GetX() => _x;
    public float GetY() => _y;
}

public class LayoutInflater : Java.Lang.Object
{
    private LayoutInflater(Context context) { Context = context; }
    public static LayoutInflater From(Context? context) => new(context ?? Android.App.Application.Context);
    public Context Context { get; }
}

public class ViewTreeObserver : Java.Lang.Object
{
    private readonly List<IOnGlobalLayoutListener> _listeners = new();
    public event EventHandler? GlobalLayout;
    public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener? listener) { if (listener != null) _listeners.Add(listener); }
    public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener? listener) { if (listener != null) _listeners.Remove(listener); }
    internal void Dispatch() { foreach (var l in _listeners.ToList()) l.OnGlobalLayout(); GlobalLayout?.Invoke(this, EventArgs.Empty); }
    public interface IOnGlobalLayoutListener { void OnGlobalLayout(); }
}

// A window: a decor view holding the content frame (id android.R.id.content).
public class Window : Java.Lang.Object
{
    internal Window(object owner)
    {
        var context = owner as Context ?? ((Android.App.Dialog)owner).Context;
        DecorView = new DecorLayout(context, this);
        Content = new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content };
        ((ViewGroup)DecorView).AddView(Content);
    }
    internal readonly Android.Widget.FrameLayout Content;
    public View DecorView { get; }
    public View? CurrentFocus { get; internal set; }
    public WindowManagerFlags Attributes { get; private set; }
    public Color StatusBarColor { get; private set; }
    public Color NavigationBarColor { get; private set; }

    public void SetContentView(View? view)
    {
        Content.RemoveAllViews();
        if (view == null) return;
        view.LayoutParameters ??= new ViewGroup.LayoutParams(-1, -1);
        Content.AddView(view);
    }
    public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) => Attributes = (Attributes & ~mask) | (flags & mask);
    public void AddFlags(WindowManagerFlags flags) => Attributes |= flags;
    public void ClearFlags(WindowManagerFlags flags) => Attributes &= ~flags;
    public void SetStatusBarColor(Color color) => StatusBarColor = color;
    public void SetNavigationBarColor(Color color) => NavigationBarColor = color;
    /// <summary>
    /// These three keep nothing, so the soft input mode, window background and window size have no
    /// effect and cannot be read back, unlike on an Android window.
    /// </summary>
    public void SetSoftInputMode(SoftInput mode) { }
    public void SetBackgroundDrawable(Drawable? drawable) { }
    public void SetLayout(int width, int height) { }

    internal sealed class DecorLayout(Context context, Window window) : Android.Widget.FrameLayout(context) { public readonly Window Window = window; }
}

// Base of every widget: holds state, measures with a simple size model, draws nothing.
public class View : Java.Lang.Object
{
    private static int _nextId = 0x00100000;
    private ViewStates _visibility = ViewStates.Visible;
    private ViewGroup.LayoutParams? _params;
    private bool? _clickable;
    private EventHandler? _click;
    private IOnClickListener? _clickListener;
    private ViewTreeObserver? _observer;
    internal bool Attached;

    public View(Context? context) { Context = context ?? Android.App.Application.Context; }
    protected View(IntPtr javaReference, JniHandleOwnership transfer) : this((Context?)null) { }

    public Context Context { get; }
    public int Id { get; set; } = -1;
    public Java.Lang.Object? Tag { get; set; }
    public ViewStates Visibility { get => _visibility; set { if (_visibility != value) { _visibility = value; RequestLayout(); } } }
    public virtual bool Enabled { get; set; } = true;
    public virtual bool Selected { get; set; }
    // Set by a Click handler or click listener; buttons and check boxes start clickable.
    public bool Clickable { get => _clickable ?? DefaultClickable; set => _clickable = value; }
    internal virtual bool DefaultClickable => false;
    public bool Focusable { get; set; }
    public bool IsFocused => Window?.CurrentFocus == this;
    public float Alpha { get; set; } = 1f;
    public float Elevation { get; set; }
    public float TranslationX { get; set; }
    public float TranslationY { get; set; }
    public bool ClipToOutline { get; set; }
    public Drawable? Background { get; set; }
    public OverScrollMode OverScrollMode { get; set; }
    public bool NestedScrollingEnabled { get; set; } = true;
    public bool HorizontalFadingEdgeEnabled { get; set; }
    public bool VerticalFadingEdgeEnabled { get; set; }
    public SystemUiFlags SystemUiFlags { get; set; }
    public IViewParent? Parent { get; internal set; }
    public ViewGroup.LayoutParams? LayoutParameters
    {
        get => _params;
        // A null value is stored as is, whereas Android's setLayoutParams throws a
        // NullPointerException for null.
        set { _params = value != null && Parent is ViewGroup g && !g.Accepts(value) ? g.Convert(value) : value; RequestLayout(); }
    }
    internal void SetParamsRaw(ViewGroup.LayoutParams p) => _params = p;
    public int PaddingLeft { get; private set; }
    public int PaddingTop { get; private set; }
    public int PaddingRight { get; private set; }
    public int PaddingBottom { get; private set; }
    public int MinimumWidth { get; private set; }
    public int MinimumHeight { get; private set; }
    public int MeasuredWidth { get; private set; }
    public int MeasuredHeight { get; private set; }
    public int Left { get; private set; }
    public int Top { get; private set; }
    public int Width { get; private set; }
    public int Height { get; private set; }
    public int ScrollX { get; protected set; }
    public int ScrollY { get; protected set; }
    public bool IsAttachedToWindow => Attached;
    /// <summary>
    /// Each read makes a new Binder, so two reads never compare equal by reference, whereas Android
    /// returns the same token for as long as the view stays attached.
    /// </summary>
    public IBinder? WindowToken => Attached ? new Binder() : null;
    public ViewTreeObserver ViewTreeObserver => _observer ??= new ViewTreeObserver();
    internal ViewTreeObserver? ObserverIfAny => _observer;
    public View RootView { get { var v = this; while (v.Parent is View p) v = p; return v; } }
    internal Window? Window => (RootView as Window.DecorLayout)?.Window;

    public interface IOnClickListener { void OnClick(View? v); }
    public event EventHandler Click { add { _click += value; Clickable = true; } remove => _click -= value; }
    public event EventHandler<FocusChangeEventArgs>? FocusChange;
    public void SetOnClickListener(IOnClickListener? l) { _clickListener = l; if (l != null) Clickable = true; }

    // Runs the click: the click listener, then the Click handlers.
    public virtual bool PerformClick()
    {
        _clickListener?.OnClick(this);
        _click?.Invoke(this, EventArgs.Empty);
        return _clickListener != null || _click != null;
    }

    public bool RequestFocus()
    {
        // Focusable, Enabled and Visibility are not checked, so any view in a window takes focus,
        // whereas Android refuses and returns false for a view that cannot take focus.
        var w = Window;
        if (w == null || w.CurrentFocus == this) return w != null;
        var old = w.CurrentFocus;
        w.CurrentFocus = this;
        old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
        FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
        return true;
    }
    public void ClearFocus()
    {
        if (Window is not { } w || w.CurrentFocus != this) return;
        w.CurrentFocus = null;
        FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
    }

    public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
    public void SetBackgroundResource(int resid) => Background = Context.Resources.GetDrawable(resid);
    public void SetPadding(int left, int top, int right, int bottom)
    {
        if (PaddingLeft == left && PaddingTop == top && PaddingRight == right && PaddingBottom == bottom) return;
        (PaddingLeft, PaddingTop, PaddingRight, PaddingBottom) = (left, top, right, bottom);
        RequestLayout();
    }
    // Horizontal, vertical. Protected so that calls on other views reach Freed's fluent extension (inventory §0.1).
    protected void SetPadding(int horizontal, int vertical) => SetPadding(horizontal, vertical, horizontal, vertical);
    public void SetPaddingRelative(int start, int top, int end, int bottom) => SetPadding(start, top, end, bottom);
    public void SetMinimumHeight(int minHeight) { MinimumHeight = minHeight; RequestLayout(); }
    public void SetMinimumWidth(int minWidth) { MinimumWidth = minWidth; RequestLayout(); }
    public void SetFadingEdgeLength(int length) { }
    public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
    public void Invalidate() { }
    public virtual void RequestLayout() => Device.RequestLayout();
    /// <summary>
    /// The action is posted at once even while the view is detached, whereas Android holds posts
    /// from a detached view until it is attached.
    /// </summary>
    public bool Post(Action action) { Device.Post(action); return true; }
    public bool PostDelayed(Action action, long delayMillis) { Device.PostDelayed(action, TimeSpan.FromMilliseconds(Math.Max(0, delayMillis))); return true; }
    /// <summary>
    /// Ids count up from the field's starting value and never wrap, whereas Android's
    /// generateViewId starts at 1 and wraps around.
    /// </summary>
    public static int GenerateViewId() => Interlocked.Increment(ref _nextId);

    internal virtual IEnumerable<View> ChildViews => [];
    public View? FindViewById(int id) => id == -1 ? null : Find(v => v.Id == id);
    public T? FindViewById<T>(int id) where T : View => FindViewById(id) as T;
    public View? FindViewWithTag(Java.Lang.Object? tag) => tag == null ? null : Find(v => Equals(v.Tag, tag));
    internal View? Find(Func<View, bool> match)
    {
        if (match(this)) return this;
        foreach (var c in ChildViews) if (c.Find(match) is { } f) return f;
        return null;
    }

    public static class MeasureSpec
    {
        private const int Mask = unchecked((int)0xC0000000);
        public static int MakeMeasureSpec(int size, [GeneratedEnum] MeasureSpecMode mode) => (size & ~Mask) | ((int)mode & Mask);
        public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & Mask);
        public static int GetSize(int measureSpec) => measureSpec & ~Mask;
    }
    internal static int Exactly(int size) => MeasureSpec.MakeMeasureSpec(Math.Max(0, size), MeasureSpecMode.Exactly);
    internal static readonly int Unspecified = 0;

    public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
    /// <summary>
    /// Under AtMost this takes the smaller of the wanted size and the limit, whereas Android's
    /// default onMeasure takes the full spec size for both AtMost and Exactly; for example, wanted
    /// 30 with AtMost 500 gives 30 here and 500 in Android.
    /// </summary>
    protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        var (w, h) = ContentSize(widthMeasureSpec);
        SetMeasuredDimension(Resolve(Math.Max(w, MinimumWidth), widthMeasureSpec), Resolve(Math.Max(h, MinimumHeight), heightMeasureSpec));
    }
    // The size the view wants for what it shows, padding included.
    internal virtual (int Width, int Height) ContentSize(int widthSpec) => (PaddingLeft + PaddingRight, PaddingTop + PaddingBottom);
    protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }
    internal static int Resolve(int size, int spec) => MeasureSpec.GetMode(spec) switch
    {
        MeasureSpecMode.Exactly => MeasureSpec.GetSize(spec),
        MeasureSpecMode.AtMost => Math.Min(size, MeasureSpec.GetSize(spec)),
        _ => size
    };

    /// <summary>
    /// changed is always passed as true, whereas Android passes whether the bounds actually
    /// changed.
    /// </summary>
    internal void DoLayout(int l, int t, int r, int b) { (Left, Top, Width, Height) = (l, t, r - l, b - t); OnLayout(true, l, t, r, b); }
    protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
    protected virtual void OnAttachedToWindow() { }
    protected virtual void OnDetachedFromWindow() { }
    internal void DispatchAttach(bool attached)
    {
        if (Attached == attached) return;
        Attached = attached;
        if (attached) OnAttachedToWindow(); else OnDetachedFromWindow();
        foreach (var c in ChildViews.ToList()) c.DispatchAttach(attached);
    }

    // What the phone's screen shows for this view (null: nothing of its own).
    internal virtual string? ScreenText() => null;

    public class FocusChangeEventArgs(bool hasFocus) : EventArgs { public bool HasFocus { get; } = hasFocus; }
}

public class ViewGroup : View, IViewManager, IViewParent
{
    internal readonly List<View> Children = new();
    public ViewGroup(Context? context) : base(context) { }
    protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public int ChildCount => Children.Count;
    public View? GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
    public int IndexOfChild(View? child) => child == null ? -1 : Children.IndexOf(child);
    internal override IEnumerable<View> ChildViews => Children;
    public void SetClipToPadding(bool clipToPadding) { }
    public void SetClipChildren(bool clipChildren) { }

    public virtual void AddView(View? child) => AddView(child, -1);
    public virtual void AddView(View? child, int index) => AddView(child, index, child?.LayoutParameters);
    public virtual void AddView(View? child, LayoutParams? @params) => AddView(child, -1, @params);
    public virtual void AddView(View? child, int index, LayoutParams? @params)
    {
        if (child == null) throw new Java.Lang.IllegalArgumentException("Cannot add a null child view to a ViewGroup");
        if (child.Parent != null) throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
        var p = @params ?? GenerateDefaultLayoutParams();
        child.SetParamsRaw(Accepts(p) ? p : Convert(p));
        child.Parent = this;
        if (index < 0 || index > Children.Count) Children.Add(child); else Children.Insert(index, child);
        if (Attached) child.DispatchAttach(true);
        RequestLayout();
    }
    public virtual void RemoveView(View? view)
    {
        if (view == null || !Children.Remove(view)) return;
        if (Window is { CurrentFocus: { } focus } w && view.Find(v => v == focus) != null) w.CurrentFocus = null;
        view.Parent = null;
        view.DispatchAttach(false);
        RequestLayout();
    }
    public virtual void RemoveAllViews() { foreach (var v in Children.ToList()) RemoveView(v); }
    public void UpdateViewLayout(View? view, LayoutParams? @params) { if (view != null) view.LayoutParameters = @params; }

    protected virtual bool CheckLayoutParams(LayoutParams? p) => p != null;
    protected virtual LayoutParams GenerateDefaultLayoutParams() => new(LayoutParams.WrapContent, LayoutParams.WrapContent);
    /// <summary>
    /// Android's ViewGroup.generateLayoutParams returns p unchanged, whereas this base copies it
    /// into a new MarginLayoutParams, keeping the margins when p already has them.
    /// </summary>
    protected virtual LayoutParams GenerateLayoutParams(LayoutParams? p) => new MarginLayoutParams(p);
    internal bool Accepts(LayoutParams p) => CheckLayoutParams(p);
    internal LayoutParams Convert(LayoutParams p) => GenerateLayoutParams(p);

    public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
    {
        var mode = MeasureSpec.GetMode(spec);
        var size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
        if (childDimension >= 0) return Exactly(childDimension);
        if (mode == MeasureSpecMode.Unspecified) return Unspecified;
        return MeasureSpec.MakeMeasureSpec(size, childDimension == LayoutParams.MatchParent ? mode : MeasureSpecMode.AtMost);
    }

    internal static (int L, int T, int R, int B) Margins(View v) => v.LayoutParameters is MarginLayoutParams m ? (m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin) : default;
    internal IEnumerable<View> Shown => Children.Where(c => c.Visibility != ViewStates.Gone).ToList();

    protected void MeasureChildWithMargins(View child, int parentWidthMeasureSpec, int widthUsed, int parentHeightMeasureSpec, int heightUsed)
    {
        var lp = child.LayoutParameters ?? GenerateDefaultLayoutParams();
        var m = Margins(child);
        child.Measure(GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight + m.L + m.R + widthUsed, lp.Width),
            GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom + m.T + m.B + heightUsed, lp.Height));
    }

    // Frame-like: children overlap and the group wraps the largest; match-parent children then fill it.
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        int maxW = 0, maxH = 0;
        foreach (var c in Shown)
        {
            MeasureChildWithMargins(c, widthMeasureSpec, 0, heightMeasureSpec, 0);
            var m = Margins(c);
            maxW = Math.Max(maxW, c.MeasuredWidth + m.L + m.R);
            maxH = Math.Max(maxH, c.MeasuredHeight + m.T + m.B);
        }
        int w = Resolve(Math.Max(maxW + PaddingLeft + PaddingRight, MinimumWidth), widthMeasureSpec), h = Resolve(Math.Max(maxH + PaddingTop + PaddingBottom, MinimumHeight), heightMeasureSpec);
        SetMeasuredDimension(w, h);
        foreach (var c in Shown)
        {
            if (c.LayoutParameters is not { } lp || (lp.Width != -1 && lp.Height != -1)) continue;
            var m = Margins(c);
            c.Measure(Exactly(lp.Width == -1 ? w - PaddingLeft - PaddingRight - m.L - m.R : c.MeasuredWidth),
                Exactly(lp.Height == -1 ? h - PaddingTop - PaddingBottom - m.T - m.B : c.MeasuredHeight));
        }
    }

    protected override void OnLayout(bool changed, int l, int t, int r, int b)
    {
        foreach (var c in Shown)
        {
            var m = Margins(c);
            c.DoLayout(PaddingLeft + m.L, PaddingTop + m.T, PaddingLeft + m.L + c.MeasuredWidth, PaddingTop + m.T + c.MeasuredHeight);
        }
    }

    public class LayoutParams : Java.Lang.Object
    {
        public const int MatchParent = -1, WrapContent = -2;
        public LayoutParams(int width, int height) { Width = width; Height = height; }
        /// <summary>
        /// A null source gives WrapContent for both sizes, whereas Android throws a
        /// NullPointerException.
        /// </summary>
        public LayoutParams(LayoutParams? source) : this(source?.Width ?? WrapContent, source?.Height ?? WrapContent) { }
        public int Width { get; set; }
        public int Height { get; set; }
    }

    public class MarginLayoutParams : LayoutParams
    {
        public MarginLayoutParams(int width, int height) : base(width, height) { }
        public MarginLayoutParams(LayoutParams? source) : base(source) { if (source is MarginLayoutParams m) SetMargins(m.LeftMargin, m.TopMargin, m.RightMargin, m.BottomMargin); }
        public int LeftMargin { get; set; }
        public int TopMargin { get; set; }
        public int RightMargin { get; set; }
        public int BottomMargin { get; set; }
        /// <summary>
        /// MarginStart and MarginEnd simply alias the left and right margins, as in left-to-right
        /// text, whereas Android keeps start and end apart and resolves them by layout direction.
        /// </summary>
        public int MarginStart { get => LeftMargin; set => LeftMargin = value; }
        public int MarginEnd { get => RightMargin; set => RightMargin = value; }
        public void SetMargins(int left, int top, int right, int bottom) => (LeftMargin, TopMargin, RightMargin, BottomMargin) = (left, top, right, bottom);
    }
}
