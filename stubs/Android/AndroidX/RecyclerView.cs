// Stand-in for AndroidX.RecyclerView.Widget (Xamarin.AndroidX.RecyclerView): the list creates and binds a view
// holder for every item (redone when the adapter notifies) and keeps the item views as its children. Scrolling
// moves an offset over the measured items and really fires the scroll listeners.
using Android.Content;
using Android.Runtime;
using Android.Views;
using Phone;

namespace AndroidX.RecyclerView.Widget;

public class RecyclerView : ViewGroup
{
    public const int Horizontal = 0, Vertical = 1, NoPosition = -1, ScrollStateIdle = 0, ScrollStateDragging = 1, ScrollStateSettling = 2;

    private Adapter? _adapter;
    private LayoutManager? _layout;
    private readonly List<OnScrollListener> _listeners = new();
    internal readonly List<ViewHolder> Holders = new();
    private bool _dirty;
    private int _offset;
    private int[] _starts = [], _sizes = [];
    private int _range;
    private int? _pendingScroll;
    internal SnapHelper? Snap;

    public RecyclerView(Context? context) : base(context) { }
    protected RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

    /// <summary>
    /// HasFixedSize has no effect in this stub, so every adapter notification still requests a new
    /// layout.
    /// </summary>
    public bool HasFixedSize { get; set; }
    public int ScrollState { get; private set; }
    internal bool IsVertical => (_layout as LinearLayoutManager)?.Orientation != Horizontal;

    public void SetLayoutManager(LayoutManager? layout)
    {
        if (_layout != null) _layout.Rv = null;
        _layout = layout;
        if (layout != null) { layout.Rv = this; layout.OnAttachedToWindow(this); }
        RequestLayout();
    }
    public LayoutManager? GetLayoutManager() => _layout;

    public void SetAdapter(Adapter? adapter)
    {
        _adapter?.Observers.Remove(this);
        foreach (var h in Holders) { RemoveView(h.ItemView); h.Owner = null; }
        Holders.Clear();
        _adapter = adapter;
        _offset = 0;
        adapter?.Observers.Add(this);
        MarkDirty();
    }
    public Adapter? GetAdapter() => _adapter;

    public void AddOnScrollListener(OnScrollListener listener) => _listeners.Add(listener);
    public void RemoveOnScrollListener(OnScrollListener listener) => _listeners.Remove(listener);
    public void ClearOnScrollListeners() => _listeners.Clear();
    public virtual void OnScrolled(int dx, int dy) { }
    public virtual void OnScrollStateChanged(int state) { }

    public ViewHolder? FindViewHolderForAdapterPosition(int position) { Flush(); return position >= 0 && position < Holders.Count ? Holders[position] : null; }
    public ViewHolder? GetChildViewHolder(View? child) => (child?.LayoutParameters as LayoutParams)?.Holder;
    public int GetChildAdapterPosition(View child) => GetChildViewHolder(child)?.BindingAdapterPosition ?? NoPosition;

    internal void MarkDirty() { _dirty = true; RequestLayout(); }
    internal void Flush() { if (_dirty) Rebuild(); }

    // One holder per item: holders are kept where the view type still matches and rebound.
    private void Rebuild()
    {
        // AndroidX creates and binds holders only for the items in view and reuses them while
        // scrolling. This stub instead keeps a bound holder and a child view for every adapter
        // item, so FindViewHolderForAdapterPosition returns a holder even for an item far off
        // screen.
        _dirty = false;
        var count = _adapter?.ItemCount ?? 0;
        for (var i = 0; i < count; i++)
        {
            var type = _adapter!.GetItemViewType(i);
            if (i >= Holders.Count || Holders[i].ItemViewType != type)
            {
                var h = _adapter.OnCreateViewHolder(this, type);
                h.ItemViewType = type;
                h.Owner = this;
                if (i < Holders.Count) { Recycle(Holders[i]); Holders[i] = h; } else Holders.Add(h);
                AddView(h.ItemView, i, h.ItemView.LayoutParameters);
                ((LayoutParams)h.ItemView.LayoutParameters!).Holder = h;
            }
            Holders[i].Position = i;
            _adapter.OnBindViewHolder(Holders[i], i, new List<Java.Lang.Object>());
        }
        while (Holders.Count > count) { Recycle(Holders[^1]); Holders.RemoveAt(Holders.Count - 1); }
        Children.Sort((a, b) => (GetChildViewHolder(a)?.Position ?? int.MaxValue).CompareTo(GetChildViewHolder(b)?.Position ?? int.MaxValue));
    }

    private void Recycle(ViewHolder h)
    {
        RemoveView(h.ItemView);
        h.Owner = null;
        h.Position = NoPosition;
        _adapter?.OnViewRecycled(h);
    }

    internal void Rebind(int position)
    {
        if (_dirty || position < 0 || position >= Holders.Count) { MarkDirty(); return; }
        _adapter!.OnBindViewHolder(Holders[position], position, new List<Java.Lang.Object>());
        RequestLayout();
    }

    protected override bool CheckLayoutParams(ViewGroup.LayoutParams? p) => p is LayoutParams;
    protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(-2, -2);
    protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams? p) => new LayoutParams(p);

    // Items stacked along the scroll axis; the list takes the space its parent gives it.
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        Flush();
        var vertical = IsVertical;
        int mainSpec = vertical ? heightMeasureSpec : widthMeasureSpec, crossSpec = vertical ? widthMeasureSpec : heightMeasureSpec;
        int mainPad = vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight, crossPad = vertical ? PaddingLeft + PaddingRight : PaddingTop + PaddingBottom;
        var mainAvail = MeasureSpec.GetMode(mainSpec) == MeasureSpecMode.Unspecified ? 0 : MeasureSpec.GetSize(mainSpec) - mainPad;
        int total = 0, cross = 0;
        foreach (var c in Shown)
        {
            MeasureItem(c, crossSpec, crossPad, mainAvail, vertical);
            var m = Margins(c);
            total += vertical ? c.MeasuredHeight + m.T + m.B : c.MeasuredWidth + m.L + m.R;
            cross = Math.Max(cross, vertical ? c.MeasuredWidth + m.L + m.R : c.MeasuredHeight + m.T + m.B);
        }
        var main = Resolve(total + mainPad, mainSpec);
        var crossSize = Resolve(cross + crossPad, crossSpec);
        if (vertical) SetMeasuredDimension(crossSize, main); else SetMeasuredDimension(main, crossSize);
    }

    internal void MeasureItem(View c, int crossSpec, int crossPad, int mainAvail, bool vertical)
    {
        var lp = c.LayoutParameters ?? GenerateDefaultLayoutParams();
        var m = Margins(c);
        int mainM = vertical ? m.T + m.B : m.L + m.R, crossM = vertical ? m.L + m.R : m.T + m.B;
        var mainDim = vertical ? lp.Height : lp.Width;
        var cs = GetChildMeasureSpec(crossSpec, crossPad + crossM, vertical ? lp.Width : lp.Height);
        var ms = mainDim >= 0 ? Exactly(mainDim) : mainDim == -1 && mainAvail > 0 ? Exactly(mainAvail - mainM) : Unspecified;
        if (vertical) c.Measure(cs, ms); else c.Measure(ms, cs);
    }

    protected override void OnLayout(bool changed, int l, int t, int r, int b)
    {
        _layout?.OnLayoutChildren(new Recycler(this), new State(this));
        var vertical = IsVertical;
        var items = Shown;
        _starts = new int[Holders.Count];
        _sizes = new int[Holders.Count];
        var pos = vertical ? PaddingTop : PaddingLeft;
        foreach (var c in items)
        {
            var m = Margins(c);
            var size = vertical ? c.MeasuredHeight + m.T + m.B : c.MeasuredWidth + m.L + m.R;
            var index = GetChildViewHolder(c)?.Position ?? -1;
            if (index >= 0 && index < _starts.Length) { _starts[index] = pos; _sizes[index] = size; }
            pos += size;
        }
        _range = pos + (vertical ? PaddingBottom : PaddingRight);
        if (_pendingScroll is { } p && p >= 0 && p < _starts.Length) { _pendingScroll = null; _offset = _starts[p] - (vertical ? PaddingTop : PaddingLeft); }
        _offset = Math.Clamp(_offset, 0, MaxOffset);
        foreach (var c in items)
        {
            var m = Margins(c);
            var i = GetChildViewHolder(c)?.Position ?? 0;
            var s = i < _starts.Length ? _starts[i] - _offset : 0;
            if (vertical) c.DoLayout(PaddingLeft + m.L, s + m.T, PaddingLeft + m.L + c.MeasuredWidth, s + m.T + c.MeasuredHeight);
            else c.DoLayout(s + m.L, PaddingTop + m.T, s + m.L + c.MeasuredWidth, PaddingTop + m.T + c.MeasuredHeight);
        }
    }

    internal int Extent => IsVertical ? Height : Width;
    internal int MaxOffset => Math.Max(0, _range - Extent);
    internal int Offset => _offset;
    internal (int Start, int Size) ItemSpan(int position) => position >= 0 && position < _starts.Length ? (_starts[position], _sizes[position]) : (0, 0);
    internal int LaidOutCount => _starts.Length;

    public int ComputeVerticalScrollOffset() => IsVertical ? _offset : 0;
    public int ComputeVerticalScrollRange() => IsVertical ? _range : Height;
    public int ComputeVerticalScrollExtent() => Height;

    private void SetScrollState(int state)
    {
        if (ScrollState == state) return;
        ScrollState = state;
        OnScrollStateChanged(state);
        foreach (var l in _listeners.ToList()) l.OnScrollStateChanged(this, state);
    }

    private void MoveTo(int target)
    {
        var delta = Math.Clamp(target, 0, MaxOffset) - _offset;
        if (delta == 0) return;
        _offset += delta;
        RequestLayout();
        int dx = IsVertical ? 0 : delta, dy = IsVertical ? delta : 0;
        OnScrolled(dx, dy);
        foreach (var l in _listeners.ToList()) l.OnScrolled(this, dx, dy);
    }

    private int TargetFor(int position)
    {
        var (start, size) = ItemSpan(position);
        if (Snap != null) return start + size / 2 - Extent / 2;
        var padStart = IsVertical ? PaddingTop : PaddingLeft;
        if (start - padStart < _offset) return start - padStart;
        if (start + size > _offset + Extent) return start + size - Extent;
        return _offset;
    }

    public void ScrollBy(int x, int y) { Device.LayoutNow(); MoveTo(_offset + (IsVertical ? y : x)); }

    public void ScrollToPosition(int position)
    {
        if (_dirty || position >= _starts.Length) { _pendingScroll = position; RequestLayout(); return; }
        var padStart = IsVertical ? PaddingTop : PaddingLeft;
        var old = _offset;
        _offset = Math.Clamp(_starts[Math.Max(0, position)] - padStart, 0, MaxOffset);
        RequestLayout();
        if (_offset != old) { OnScrolled(0, 0); foreach (var l in _listeners.ToList()) l.OnScrolled(this, 0, 0); }
    }

    /// <summary>
    /// AndroidX animates a smooth scroll over many frames with several OnScrolled calls. This stub
    /// jumps to the target in one posted step, so listeners see one settling state, at most one
    /// OnScrolled, and then idle.
    /// </summary>
    public virtual void SmoothScrollToPosition(int position) => Device.Post(() =>
    {
        Device.LayoutNow();
        if (position < 0 || position >= _starts.Length) return;
        SetScrollState(ScrollStateSettling);
        MoveTo(TargetFor(position));
        SetScrollState(ScrollStateIdle);
    });

    // A user's swipe: dragging to the target, settling on the snap view if a snap helper is attached, then idle.
    internal void Swipe(int target)
    {
        Device.LayoutNow();
        SetScrollState(ScrollStateDragging);
        MoveTo(target);
        if (Snap?.FindSnapView(_layout) is { } snap && GetChildViewHolder(snap) is { } h)
        {
            SetScrollState(ScrollStateSettling);
            MoveTo(TargetFor(h.Position));
        }
        SetScrollState(ScrollStateIdle);
    }

    internal override string? ScreenText() => $"[list {_adapter?.ItemCount ?? 0} items]";

    public new class LayoutParams : MarginLayoutParams
    {
        public LayoutParams(int width, int height) : base(width, height) { }
        public LayoutParams(ViewGroup.LayoutParams? source) : base(source) { }
        internal ViewHolder? Holder;
        public int AbsoluteAdapterPosition => Holder?.AbsoluteAdapterPosition ?? NoPosition;
        public int BindingAdapterPosition => Holder?.BindingAdapterPosition ?? NoPosition;
    }

    public abstract class Adapter : Java.Lang.Object
    {
        internal readonly List<RecyclerView> Observers = new();
        protected Adapter() { }
        public abstract int ItemCount { get; }
        public virtual int GetItemViewType(int position) => 0;
        public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
        public abstract void OnBindViewHolder(ViewHolder holder, int position);
        public virtual void OnBindViewHolder(ViewHolder holder, int position, IList<Java.Lang.Object> payloads) => OnBindViewHolder(holder, position);
        public virtual void OnViewRecycled(Java.Lang.Object holder) { }
        private void All(Action<RecyclerView> a) { foreach (var rv in Observers.ToList()) { if (Device.IsUiThread) a(rv); else Device.Post(() => a(rv)); } }
        public void NotifyDataSetChanged() => All(rv => rv.MarkDirty());
        public void NotifyItemChanged(int position) => All(rv => rv.Rebind(position));
        /// <summary>
        /// Range changes, inserts, removes and moves all rebuild and rebind every item here, with
        /// none of the item animations AndroidX runs for these notifications.
        /// </summary>
        public void NotifyItemRangeChanged(int positionStart, int itemCount) => All(rv => rv.MarkDirty());
        public void NotifyItemInserted(int position) => All(rv => rv.MarkDirty());
        public void NotifyItemRangeInserted(int positionStart, int itemCount) => All(rv => rv.MarkDirty());
        public void NotifyItemRemoved(int position) => All(rv => rv.MarkDirty());
        public void NotifyItemRangeRemoved(int positionStart, int itemCount) => All(rv => rv.MarkDirty());
        public void NotifyItemMoved(int fromPosition, int toPosition) => All(rv => rv.MarkDirty());
    }

    public abstract class ViewHolder : Java.Lang.Object
    {
        protected ViewHolder(View itemView) { ItemView = itemView ?? throw new Java.Lang.IllegalArgumentException("itemView may not be null"); }
        public View ItemView { get; }
        internal int Position = NoPosition;
        internal RecyclerView? Owner;
        public int BindingAdapterPosition => Owner != null ? Position : NoPosition;
        public int AbsoluteAdapterPosition => BindingAdapterPosition;
        public int AdapterPosition => BindingAdapterPosition;
        public int ItemViewType { get; internal set; }
    }

    public abstract class LayoutManager : Java.Lang.Object
    {
        internal RecyclerView? Rv;
        public int ChildCount => Rv?.ChildCount ?? 0;
        public int ItemCount => Rv?._adapter?.ItemCount ?? 0;
        public int Width => Rv?.Width ?? 0;
        public int Height => Rv?.Height ?? 0;
        public View? GetChildAt(int index) => Rv?.GetChildAt(index);
        public int GetPosition(View view) => Rv?.GetChildViewHolder(view)?.Position ?? NoPosition;
        public View? FindViewByPosition(int position) => Rv?.FindViewHolderForAdapterPosition(position)?.ItemView;
        public virtual bool CanScrollVertically() => false;
        public virtual bool CanScrollHorizontally() => false;
        public virtual void OnLayoutChildren(Recycler? recycler, State? state) { }
        public virtual void OnAttachedToWindow(RecyclerView? view) { }
        public virtual void MeasureChildWithMargins(View? child, int widthUsed, int heightUsed)
        {
            if (Rv == null || child == null) return;
            var vertical = Rv.IsVertical;
            var crossSpec = View.MeasureSpec.MakeMeasureSpec(vertical ? Rv.Width : Rv.Height, MeasureSpecMode.Exactly);
            var crossPad = (vertical ? Rv.PaddingLeft + Rv.PaddingRight + widthUsed : Rv.PaddingTop + Rv.PaddingBottom + heightUsed);
            var mainAvail = (vertical ? Rv.Height - Rv.PaddingTop - Rv.PaddingBottom - heightUsed : Rv.Width - Rv.PaddingLeft - Rv.PaddingRight - widthUsed);
            Rv.MeasureItem(child, crossSpec, crossPad, mainAvail, vertical);
        }
    }

    public abstract class OnScrollListener : Java.Lang.Object
    {
        protected OnScrollListener() { }
        public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
        public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
    }

    public class Recycler : Java.Lang.Object
    {
        private readonly RecyclerView _rv;
        internal Recycler(RecyclerView rv) { _rv = rv; }
        public View GetViewForPosition(int position) =>
            _rv.FindViewHolderForAdapterPosition(position)?.ItemView ?? throw new Java.Lang.IllegalArgumentException("Invalid item position " + position);
        /// <summary>
        /// This stub does nothing here, while AndroidX puts the view into its pool for reuse by a
        /// later bind.
        /// </summary>
        public void RecycleView(View view) { }
    }

    public class State : Java.Lang.Object
    {
        private readonly RecyclerView _rv;
        internal State(RecyclerView rv) { _rv = rv; }
        public int ItemCount => _rv._adapter?.ItemCount ?? 0;
    }
}

public class LinearLayoutManager : RecyclerView.LayoutManager
{
    public const int Horizontal = RecyclerView.Horizontal, Vertical = RecyclerView.Vertical;
    public LinearLayoutManager(Context? context) : this(context, Vertical, false) { }
    public LinearLayoutManager(Context? context, int orientation, bool reverseLayout) { Orientation = orientation; ReverseLayout = reverseLayout; }
    public int Orientation { get; set; }
    /// <summary>
    /// ReverseLayout has no effect on layout here, so items are always laid out from the start,
    /// unlike AndroidX, which lays them out from the end when it is set.
    /// </summary>
    public bool ReverseLayout { get; set; }
    public override bool CanScrollVertically() => Orientation == Vertical;
    public override bool CanScrollHorizontally() => Orientation == Horizontal;
    public override void OnLayoutChildren(RecyclerView.Recycler? recycler, RecyclerView.State? state)
    {
        if (Rv == null) return;
        foreach (var c in Rv.Children.ToList()) MeasureChildWithMargins(c, 0, 0);
    }

    private int Find(bool first, bool complete)
    {
        if (Rv == null) return RecyclerView.NoPosition;
        var n = Rv.LaidOutCount;
        for (var k = 0; k < n; k++)
        {
            var i = first ? k : n - 1 - k;
            var (start, size) = Rv.ItemSpan(i);
            int a = start - Rv.Offset, b = a + size;
            if (complete ? a >= 0 && b <= Rv.Extent : b > 0 && a < Rv.Extent) return i;
        }
        return RecyclerView.NoPosition;
    }
    public int FindFirstVisibleItemPosition() => Find(true, false);
    public int FindFirstCompletelyVisibleItemPosition() => Find(true, true);
    public int FindLastVisibleItemPosition() => Find(false, false);
    public int FindLastCompletelyVisibleItemPosition() => Find(false, true);
}

public abstract class SnapHelper : Java.Lang.Object
{
    private RecyclerView? _rv;
    public void AttachToRecyclerView(RecyclerView? recyclerView)
    {
        if (_rv != null) _rv.Snap = null;
        _rv = recyclerView;
        if (recyclerView != null) recyclerView.Snap = this;
    }
    // The item whose centre is closest to the list's centre.
    public virtual View? FindSnapView(RecyclerView.LayoutManager? layoutManager)
    {
        var rv = layoutManager?.Rv ?? _rv;
        if (rv == null || rv.LaidOutCount == 0) return null;
        var centre = rv.Offset + rv.Extent / 2;
        var best = Enumerable.Range(0, rv.LaidOutCount).MinBy(i => { var (s, z) = rv.ItemSpan(i); return Math.Abs(s + z / 2 - centre); });
        return rv.FindViewHolderForAdapterPosition(best)?.ItemView;
    }
}

public class LinearSnapHelper : SnapHelper { }
