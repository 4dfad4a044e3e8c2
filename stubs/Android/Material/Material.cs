// Stand-in for Google.Android.Material (Xamarin.Google.Android.Material): chip groups, the bottom sheet behaviour
// (state changes fire its callbacks), tab layouts (tabs select, follow and drive a ViewPager) and progress indicators.
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using Phone;
using ViewPager = AndroidX.ViewPager.Widget.ViewPager;

namespace Google.Android.Material.Chip
{
    public class ChipGroup : ViewGroup
    {
        public ChipGroup(Context context) : base(context) { }
        public int ChipSpacingHorizontal { get; set; }
        public int ChipSpacingVertical { get; set; }
        public bool SingleLine { get; set; }

    }
}

namespace Google.Android.Material.BottomSheet
{
    public class BottomSheetBehavior : CoordinatorLayout.Behavior
    {
        public const int StateDragging = 1, StateSettling = 2, StateExpanded = 3, StateCollapsed = 4, StateHidden = 5, StateHalfExpanded = 6;
        public const int PeekHeightAuto = -1;
        private readonly List<BottomSheetCallback> _callbacks = new();
        private int _state = StateCollapsed;
        public BottomSheetBehavior() { }

        public static BottomSheetBehavior From(View view)
        {
            if ((view.LayoutParameters as CoordinatorLayout.LayoutParams)?.Behavior is not BottomSheetBehavior b)
                throw new Java.Lang.IllegalArgumentException("The view is not associated with BottomSheetBehavior");
            b.Child = view;
            return b;
        }

        // Setting the state moves the sheet at once and calls the callbacks (slide, then state).
        public int State
        {
            get => _state;
            set
            {
                // Dragging and settling are stored like any other state here. Material's
                // BottomSheetBehavior throws IllegalArgumentException when either is set.
                if (value == _state) return;
                if (value == StateHidden && !Hideable) { Device.Warn("BottomSheetBehavior: cannot hide a sheet that is not hideable"); return; }
                _state = value;
                if (Child == null) return;
                // Half-expanded reports a slide offset of 0 here. Material reports a value between
                // 0 and 1 for that state.
                foreach (var c in _callbacks.ToList()) c.OnSlide(Child, value == StateExpanded ? 1f : value == StateHidden ? -1f : 0f);
                foreach (var c in _callbacks.ToList()) c.OnStateChanged(Child, value);
            }
        }
        public int PeekHeight { get; set; } = PeekHeightAuto;
        /// <summary>
        /// The animate argument is ignored here, and the new peek height only replaces the stored
        /// value. Material's BottomSheetBehavior animates the change when the argument is true.
        /// </summary>
        public void SetPeekHeight(int peekHeight, bool animate) => PeekHeight = peekHeight;
        public bool Hideable { get; set; }
        public bool FitToContents { get; set; } = true;
        public bool SkipCollapsed { get; set; }
        public void AddBottomSheetCallback(BottomSheetCallback callback) => _callbacks.Add(callback);
        public void RemoveBottomSheetCallback(BottomSheetCallback callback) => _callbacks.Remove(callback);

        public abstract class BottomSheetCallback : Java.Lang.Object
        {
            protected BottomSheetCallback() { }
            public abstract void OnSlide(View bottomSheet, float slideOffset);
            public abstract void OnStateChanged(View bottomSheet, int newState);
        }
    }
}

namespace Google.Android.Material.Tabs
{
    // A row of tabs. Tapping a tab selects it; with a ViewPager, tabs follow the pager's pages and selection.
    public class TabLayout : FrameLayout
    {
        public const int ModeScrollable = 0, ModeFixed = 1, ModeAuto = 2;
        public const int GravityFill = 0, GravityCenter = 1, GravityStart = 2;
        public const int IndicatorGravityBottom = 0, IndicatorGravityCenter = 1, IndicatorGravityTop = 2, IndicatorGravityStretch = 3;
        private readonly LinearLayout _strip;
        private readonly List<Tab> _tabs = new();
        private readonly List<IOnTabSelectedListener> _listeners = new();
        private Tab? _selected;
        private ViewPager? _pager;
        private PagerListener? _pagerListener;

        public TabLayout(Context context) : base(context)
        {
            _strip = new LinearLayout(context) { Orientation = Orientation.Horizontal };
            AddView(_strip, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
        }

        public int TabMode { get; set; } = ModeFixed;
        public int TabGravity { get; set; } = GravityFill;
        public int TabCount => _tabs.Count;
        public int SelectedTabPosition => _selected?.Position ?? -1;
        public int SelectedTabIndicatorColor { get; private set; }
        public void SetSelectedTabIndicatorColor(int color) => SelectedTabIndicatorColor = color;
        /// <summary>
        /// This setter and the next two do nothing in this stub. Material's TabLayout changes the
        /// indicator's gravity or drawable, or the tabs' ripple colour.
        /// </summary>
        public void SetSelectedTabIndicatorGravity(int indicatorGravity) { }
        public void SetSelectedTabIndicator(Drawable? tabSelectedIndicator) { }
        public void SetTabRippleColorResource(int tabRippleColorResourceId) { }
        public void AddOnTabSelectedListener(IOnTabSelectedListener? listener) { if (listener != null) _listeners.Add(listener); }
        public void RemoveOnTabSelectedListener(IOnTabSelectedListener? listener) { if (listener != null) _listeners.Remove(listener); }

        public Tab NewTab() => new(this);
        public Tab? GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;
        public void AddTab(Tab tab) => AddTab(tab, _tabs.Count, _tabs.Count == 0);
        public void AddTab(Tab tab, bool setSelected) => AddTab(tab, _tabs.Count, setSelected);
        public void AddTab(Tab tab, int position) => AddTab(tab, position, _tabs.Count == 0);
        public virtual void AddTab(Tab tab, int position, bool setSelected)
        {
            if (tab.Parent != this) throw new Java.Lang.IllegalArgumentException("Tab belongs to a different TabLayout.");
            // An out-of-range position is clamped here, so 7 on a layout with 3 tabs appends at 3.
            // Material's TabLayout throws IndexOutOfBoundsException instead.
            position = System.Math.Clamp(position, 0, _tabs.Count);
            _tabs.Insert(position, tab);
            for (var i = 0; i < _tabs.Count; i++) _tabs[i].Position = i;
            tab.View.LayoutParameters = new LinearLayout.LayoutParams(TabMode == ModeFixed ? 0 : ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent, TabMode == ModeFixed ? 1 : 0);
            _strip.AddView(tab.View, position);
            tab.View.Selected = false;
            if (setSelected) SelectTab(tab);
        }
        public void RemoveTab(Tab tab) => RemoveTabAt(tab.Position);
        public void RemoveTabAt(int position)
        {
            var tab = GetTabAt(position);
            if (tab == null) return;
            _tabs.RemoveAt(position);
            _strip.RemoveView(tab.View);
            for (var i = 0; i < _tabs.Count; i++) _tabs[i].Position = i;
            // Removing the selected tab leaves no tab selected here, and no listener is told.
            // Material's TabLayout selects the tab before it, or the first one, and fires the
            // usual callbacks.
            if (_selected == tab) _selected = null;
        }
        public void RemoveAllTabs()
        {
            foreach (var t in _tabs) _strip.RemoveView(t.View);
            _tabs.Clear();
            _selected = null;
        }

        public void SelectTab(Tab? tab)
        {
            if (tab != null && tab == _selected)
            {
                foreach (var l in _listeners.ToList()) l.OnTabReselected(tab);
                return;
            }
            var old = _selected;
            _selected = tab;
            if (old != null) { old.View.Selected = false; foreach (var l in _listeners.ToList()) l.OnTabUnselected(old); }
            if (tab == null) return;
            tab.View.Selected = true;
            // As on Android, the pager follows after the listeners added before it was set up.
            foreach (var l in _listeners.ToList()) l.OnTabSelected(tab);
            if (_pager != null && _pager.CurrentItem != tab.Position) _pager.CurrentItem = tab.Position;
        }

        // Tabs are rebuilt from the pager's adapter (one AddTab per page), now and whenever the adapter changes.
        public virtual void SetupWithViewPager(ViewPager? viewPager)
        {
            if (_pager != null && _pagerListener != null)
            {
                _pager.RemoveOnPageChangeListener(_pagerListener);
                _pager.AdapterChanged -= _pagerListener.Repopulate;
            }
            _pager = viewPager;
            if (viewPager == null) { _pagerListener = null; return; }
            _pagerListener = new PagerListener(this);
            viewPager.AddOnPageChangeListener(_pagerListener);
            viewPager.AdapterChanged += _pagerListener.Repopulate;
            Populate();
        }

        private void Populate()
        {
            RemoveAllTabs();
            var adapter = _pager?.Adapter;
            if (adapter == null) return;
            for (var i = 0; i < adapter.Count; i++)
            {
                var tab = NewTab();
                tab.SetText(adapter.GetPageTitle(i));
                AddTab(tab, _tabs.Count, false);
            }
            var cur = _pager!.CurrentItem;
            if (cur >= 0 && cur < _tabs.Count) SelectTab(_tabs[cur]);
        }

        private sealed class PagerListener : ViewPager.SimpleOnPageChangeListener
        {
            private readonly TabLayout _owner;
            public PagerListener(TabLayout owner) { _owner = owner; }
            public void Repopulate() => _owner.Populate();
            public override void OnPageSelected(int position)
            {
                var tab = _owner.GetTabAt(position);
                if (tab != null && tab != _owner._selected) _owner.SelectTab(tab);
            }
        }

        public class Tab : Java.Lang.Object
        {
            internal Tab(TabLayout parent) { Parent = parent; View = new TabView(parent.Context, this); View.Refresh(); }
            public TabLayout? Parent { get; }
            public TabView View { get; }
            public int Position { get; internal set; } = -1;
            public string? Text { get; private set; }
            public Drawable? Icon { get; private set; }
            public View? CustomView { get; private set; }
            public bool IsSelected => Parent?._selected == this;
            public Tab SetText(string? text) { Text = text; View.Refresh(); return this; }
            public Tab SetIcon(Drawable? icon) { Icon = icon; View.Refresh(); return this; }
            public Tab SetCustomView(View? view) { CustomView = view; View.Refresh(); return this; }
            public void Select() => Parent?.SelectTab(this);
        }

        // The tappable view of a tab: its custom view, or its text.
        public class TabView : LinearLayout
        {
            private readonly TextView _text;
            internal TabView(Context context, Tab tab) : base(context)
            {
                TabItem = tab;
                _text = new TextView(context);
                Click += (_, _) => tab.Select();
            }
            internal Tab TabItem { get; }
            // As on Android, the selected state passes on to the tab's own view.
            public override bool Selected
            {
                get => base.Selected;
                set { base.Selected = value; if (TabItem.CustomView != null) TabItem.CustomView.Selected = value; }
            }
            /// <summary>
            /// Only the custom view or the text is shown here, so an icon set through SetIcon is
            /// stored but never displayed. Material's tab view shows the icon too.
            /// </summary>
            internal void Refresh()
            {
                RemoveAllViews();
                if (TabItem.CustomView is { } custom)
                {
                    if (custom.Parent is ViewGroup g) g.RemoveView(custom);
                    AddView(custom);
                }
                else { _text.Text = TabItem.Text; AddView(_text); }
            }
        }

        public interface IOnTabSelectedListener
        {
            void OnTabSelected(Tab? tab);
            void OnTabUnselected(Tab? tab);
            void OnTabReselected(Tab? tab);
        }
    }
}

namespace Google.Android.Material.ProgressIndicator
{
    public class CircularProgressIndicator : ProgressBar
    {
        public CircularProgressIndicator(Context context) : base(context) { }
        public int IndicatorSize { get; set; }
        public int TrackThickness { get; set; }
        public int[] IndicatorColor { get; private set; } = [];
        public void SetIndicatorColor(params int[] indicatorColors) => IndicatorColor = indicatorColors;
    }
}
