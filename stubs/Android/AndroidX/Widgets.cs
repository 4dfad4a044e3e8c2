// Stand-in for AndroidX ViewPager, CoordinatorLayout, CardView, AppCompat and Core (Xamarin.AndroidX.*): the pager
// instantiates its current page (and each page as it is selected); permission and resource helpers ask the phone.
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Java.Lang;
using Phone;
using Math = System.Math;
using Object = Java.Lang.Object;

namespace AndroidX.ViewPager.Widget
{
    public abstract class PagerAdapter : Object
    {
        public const int PositionUnchanged = -1, PositionNone = -2;
        internal event Action? Changed;
        public abstract int Count { get; }
        public virtual Object InstantiateItem(ViewGroup container, int position) => throw new NotSupportedException("PagerAdapter.InstantiateItem");
        public virtual void DestroyItem(ViewGroup container, int position, Object @object) { }
        public abstract bool IsViewFromObject(View view, Object @object);
        public virtual void StartUpdate(ViewGroup container) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual void SetPrimaryItem(ViewGroup container, int position, Object @object) { }
        public virtual int GetItemPosition(Object @object) => PositionUnchanged;
        public virtual ICharSequence? GetPageTitleFormatted(int position) => null;
        public string? GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();
        /// <summary>
        /// Off the UI thread this stub posts the change to the UI thread, while AndroidX notifies
        /// the pager's observers at once on the calling thread.
        /// </summary>
        public virtual void NotifyDataSetChanged() { if (Device.IsUiThread) Changed?.Invoke(); else Device.Post(() => Changed?.Invoke()); }
    }

    // Shows one page at a time; the current page is instantiated (on the next layout) when the adapter or the selection changes.
    public class ViewPager : ViewGroup
    {
        private PagerAdapter? _adapter;
        private int _current;
        private bool _dirty;
        private readonly List<(int Position, Object Item)> _items = new();
        private readonly List<IOnPageChangeListener> _listeners = new();
        public ViewPager(Context? context) : base(context) { }
        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal event Action? AdapterChanged;
        /// <summary>
        /// This value is stored but never read. The stub keeps only the current page instantiated,
        /// whereas AndroidX also keeps this many pages alive on each side of it.
        /// </summary>
        public int OffscreenPageLimit { get; set; } = 1;

        public PagerAdapter? Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.Changed -= OnAdapterChanged;
                    _adapter.StartUpdate(this);
                    foreach (var (p, o) in _items) _adapter.DestroyItem(this, p, o);
                    _adapter.FinishUpdate(this);
                    _items.Clear();
                }
                _adapter = value;
                _current = 0;
                if (value != null) value.Changed += OnAdapterChanged;
                _dirty = true;
                RequestLayout();
                AdapterChanged?.Invoke();
            }
        }

        public int CurrentItem { get => _current; set => SetCurrentItem(value, true); }

        /// <summary>
        /// smoothScroll is ignored. AndroidX animates to the new page when it is true, but this
        /// stub switches at once and calls listeners only with OnPageSelected, never OnPageScrolled
        /// or OnPageScrollStateChanged.
        /// </summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            var count = _adapter?.Count ?? 0;
            if (count == 0) return;
            item = Math.Clamp(item, 0, count - 1);
            if (item == _current && !_dirty && _items.Any(i => i.Position == item)) return;
            var changed = item != _current;
            _current = item;
            _dirty = true;
            if (Attached) Populate(); else RequestLayout();
            if (!changed) return;
            foreach (var l in _listeners.ToList()) l.OnPageSelected(item);
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);

        private void OnAdapterChanged() { _dirty = true; RequestLayout(); AdapterChanged?.Invoke(); }

        private void Populate()
        {
            _dirty = false;
            if (_adapter == null) return;
            _adapter.StartUpdate(this);
            foreach (var it in _items.ToList())
            {
                // Only PositionNone is acted on here. AndroidX also moves a page to a newly
                // returned position and destroys pages outside the offscreen limit, which this
                // stub never does.
                var np = _adapter.GetItemPosition(it.Item);
                if (np == PagerAdapter.PositionNone) { _items.Remove(it); _adapter.DestroyItem(this, it.Position, it.Item); }
            }
            var count = _adapter.Count;
            if (count > 0)
            {
                _current = Math.Clamp(_current, 0, count - 1);
                var cur = _items.FirstOrDefault(i => i.Position == _current).Item;
                if (cur == null) { cur = _adapter.InstantiateItem(this, _current); _items.Add((_current, cur)); }
                _adapter.SetPrimaryItem(this, _current, cur);
            }
            _adapter.FinishUpdate(this);
        }

        internal View? CurrentPageView
        {
            get
            {
                if (_adapter == null) return Children.FirstOrDefault();
                var cur = _items.FirstOrDefault(i => i.Position == _current).Item;
                return cur == null ? null : Children.FirstOrDefault(c => _adapter.IsViewFromObject(c, cur));
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (_dirty) Populate();
            // An unspecified mode falls back to the phone's screen size here, whereas AndroidX
            // ViewPager measures itself as 0 in that mode.
            var w = MeasureSpec.GetMode(widthMeasureSpec) == MeasureSpecMode.Unspecified ? Device.ScreenWidth : MeasureSpec.GetSize(widthMeasureSpec);
            var h = MeasureSpec.GetMode(heightMeasureSpec) == MeasureSpecMode.Unspecified ? Device.ScreenHeight : MeasureSpec.GetSize(heightMeasureSpec);
            SetMeasuredDimension(w, h);
            foreach (var c in Children)
                c.Measure(MeasureSpec.MakeMeasureSpec(Math.Max(0, w - PaddingLeft - PaddingRight), MeasureSpecMode.Exactly),
                    MeasureSpec.MakeMeasureSpec(Math.Max(0, h - PaddingTop - PaddingBottom), MeasureSpecMode.Exactly));
        }

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public class SimpleOnPageChangeListener : Object, IOnPageChangeListener
        {
            public virtual void OnPageScrollStateChanged(int state) { }
            public virtual void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels) { }
            public virtual void OnPageSelected(int position) { }
        }
    }
}

namespace AndroidX.CoordinatorLayout.Widget
{
    public class CoordinatorLayout : ViewGroup
    {
        public CoordinatorLayout(Context? context) : base(context) { }
        protected override bool CheckLayoutParams(ViewGroup.LayoutParams? p) => p is LayoutParams;
        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams? p) => new LayoutParams(p);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams? source) : base(source) { if (source is LayoutParams c) Behavior = c.Behavior; }
            public Behavior? Behavior { get; set; }

        }

        public abstract class Behavior : Object
        {
            protected Behavior() { }
            internal View? Child;
        }
    }
}

namespace AndroidX.CardView.Widget
{
    public class CardView : Android.Widget.FrameLayout
    {
        public CardView(Context context) : base(context) { }
        protected CardView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        /// <summary>
        /// The color always starts as opaque white in this stub, while AndroidX derives the default
        /// from the theme's background when no color is set.
        /// </summary>
        public int CardBackgroundColor { get; private set; } = unchecked((int)0xFFFFFFFF);
        public void SetCardBackgroundColor(int color) => CardBackgroundColor = color;
        /// <summary>
        /// Radius and CardElevation are only stored here, while AndroidX CardView draws rounded
        /// corners and a shadow from them.
        /// </summary>
        public float Radius { get; set; }
        public float CardElevation { get; set; }
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class AppCompatTextView : Android.Widget.TextView { public AppCompatTextView(Context context) : base(context) { } }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static Permission CheckSelfPermission(Context context, string permission) => context.CheckSelfPermission(permission);
        /// <summary>
        /// No theme is passed, so theme-dependent colors are not resolved through the context's
        /// theme as they are by ContextCompat.GetColor in AndroidX.
        /// </summary>
        public static int GetColor(Context context, int id) => context.Resources.GetColor(id, null);
        public static Drawable? GetDrawable(Context context, int id) => context.Resources.GetDrawable(id, null);
    }
}

namespace AndroidX.Core.Content.Res
{
    public static class ResourcesCompat
    {
        public static Typeface? GetFont(Context context, int id) => context.Resources.GetFont(id);
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => activity.RequestPermissions(permissions, requestCode);
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission) => activity.ShouldShowRequestPermissionRationale(permission);
    }

    public class NotificationManagerCompat : Object
    {
        private NotificationManagerCompat() { }
        public static NotificationManagerCompat From(Context context) => new();
        // Enabled once POST_NOTIFICATIONS is granted (the phone runs Android 14).
        public bool AreNotificationsEnabled() => Device.IsGranted(Android.Manifest.Permission.PostNotifications);
    }
}
