// Stand-in for Android.Gms.Maps (+ .Model) and the Maps Utils clustering (Xamarin.GooglePlayServices.Maps,
// Xamarin.Google.Maps.Utils): the map keeps its markers and camera and fires its listeners; nothing is drawn.
using System.Globalization;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Phone;

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// Latitude and longitude are kept exactly as given, whereas the library clamps latitude to
        /// -90..90 and wraps longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0:0.#####},{1:0.#####}", Latitude, Longitude);
        public override bool Equals(object? obj) => obj is LatLng o && o.Latitude == Latitude && o.Longitude == Longitude;
        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);
    }

    public class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing) { Target = target; Zoom = zoom; Tilt = tilt; Bearing = bearing; }
        public static CameraPosition FromLatLngZoom(LatLng target, float zoom) => new(target, zoom, 0, 0);
        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }
        public override string ToString() => $"{Target} zoom {Zoom.ToString(CultureInfo.InvariantCulture)}";
    }

    // A marker icon, known by the image it was made from.
    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string? source) { Source = source; }
        public string? Source { get; }
        public override string ToString() => Source ?? "default marker";
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromBitmap(Bitmap image) => new(image?.Source ?? "bitmap");
        public static BitmapDescriptor DefaultMarker() => new(null);
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public MarkerOptions() { }
        public LatLng? Position { get; private set; }
        public string? Title { get; private set; }
        public string? Snippet { get; private set; }
        public BitmapDescriptor? Icon { get; private set; }
        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        public MarkerOptions SetTitle(string? title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string? snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor? icon) { Icon = icon; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        internal Marker(GoogleMap map, string id, MarkerOptions o)
        {
            // A marker with no position sits at 0,0 here, while the library's AddMarker throws
            // when the options have no position set.
            Map = map; Id = id; Position = o.Position ?? new LatLng(0, 0); Title = o.Title; Snippet = o.Snippet; Icon = o.Icon;
        }
        internal GoogleMap? Map;
        internal BitmapDescriptor? Icon;
        public string Id { get; }
        public LatLng Position { get; set; }
        public string? Title { get; set; }
        public string? Snippet { get; set; }
        public bool Visible { get; set; } = true;
        public Java.Lang.Object? Tag { get; set; }
        public void SetIcon(BitmapDescriptor? icon) => Icon = icon;
        public void ShowInfoWindow() { }
        public void Remove() { Map?.Markers.Remove(this); Map = null; }
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback { void OnMapReady(GoogleMap googleMap); }

    // The map view: GetMapAsync hands over its GoogleMap on the next turn of the UI loop.
    public class MapView : FrameLayout
    {
        public MapView(Context context) : base(context) { }
        internal GoogleMap Map { get; } = new();
        public void OnCreate(Bundle? savedInstanceState) { }
        public void OnResume() { }
        public void OnPause() { }
        public void OnDestroy() { }
        public void GetMapAsync(IOnMapReadyCallback callback) => Device.Post(() => callback.OnMapReady(Map));
    }

    public sealed class UiSettings : Java.Lang.Object
    {
        public bool CompassEnabled { get; set; } = true;
        public bool MapToolbarEnabled { get; set; } = true;
        public bool MyLocationButtonEnabled { get; set; } = true;
        public bool ZoomControlsEnabled { get; set; }
    }

    public sealed class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply) { Apply = apply; }
        internal readonly Func<CameraPosition, CameraPosition> Apply;
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new(_ => CameraPosition.FromLatLngZoom(latLng, zoom));
        public static CameraUpdate NewLatLng(LatLng latLng) => new(c => new CameraPosition(latLng, c.Zoom, c.Tilt, c.Bearing));
        public static CameraUpdate ZoomTo(float zoom) => new(c => new CameraPosition(c.Target, zoom, c.Tilt, c.Bearing));
    }

    // Markers and camera; camera moves are instant and then call the camera-idle listeners.
    public class GoogleMap : Java.Lang.Object
    {
        private int _nextMarker;
        private IOnMarkerClickListener? _markerClick;
        private IOnCameraIdleListener? _cameraIdle;
        internal readonly List<Marker> Markers = new();
        internal GoogleMap() { }
        public UiSettings UiSettings { get; } = new();
        public bool MyLocationEnabled { get; set; }
        public CameraPosition CameraPosition { get; private set; } = CameraPosition.FromLatLngZoom(new LatLng(0, 0), 2);
        /// <summary>
        /// The info window adapter and the padding are ignored here, unlike the library, which uses
        /// them for info windows and for the visible map area.
        /// </summary>
        public void SetInfoWindowAdapter(IInfoWindowAdapter? adapter) { }
        public void SetOnMarkerClickListener(IOnMarkerClickListener? listener) => _markerClick = listener;
        public void SetOnCameraIdleListener(IOnCameraIdleListener? listener) => _cameraIdle = listener;
        public void SetPadding(int left, int top, int right, int bottom) { }
        public Marker? AddMarker(MarkerOptions options)
        {
            var m = new Marker(this, "m" + _nextMarker++, options);
            Markers.Add(m);
            return m;
        }
        public void Clear() { foreach (var m in Markers.ToList()) m.Remove(); }
        public void MoveCamera(CameraUpdate update) => AnimateCamera(update, null);
        public void AnimateCamera(CameraUpdate update) => AnimateCamera(update, null);
        /// <summary>
        /// The duration is ignored, so the camera jumps at once instead of animating over that
        /// time.
        /// </summary>
        public void AnimateCamera(CameraUpdate update, int durationMs, ICancelableCallback? callback) => AnimateCamera(update, callback);
        public void AnimateCamera(CameraUpdate update, ICancelableCallback? callback)
        {
            CameraPosition = update.Apply(CameraPosition);
            callback?.OnFinish();
            _cameraIdle?.OnCameraIdle();
        }

        // A tap on a marker: the listener, and unless it consumed the tap, the default (camera to the marker, info window).
        internal void TapMarker(Marker marker)
        {
            if (_markerClick?.OnMarkerClick(marker) == true) return;
            AnimateCamera(CameraUpdateFactory.NewLatLng(marker.Position));
        }

        public interface IOnMarkerClickListener { bool OnMarkerClick(Marker marker); }
        public interface IOnCameraIdleListener { void OnCameraIdle(); }
        public interface IInfoWindowAdapter { global::Android.Views.View? GetInfoContents(Marker marker); global::Android.Views.View? GetInfoWindow(Marker marker); }
        public interface ICancelableCallback { void OnCancel(); void OnFinish(); }
    }
}

namespace Android.Gms.Maps.Utils.Clustering
{
    public interface IClusterItem
    {
        LatLng Position { get; }
        string Snippet { get; }
        string Title { get; }
        Java.Lang.Float ZIndex { get; }
    }

    public interface ICluster
    {
        LatLng Position { get; }
        ICollection<Java.Lang.Object> Items { get; }
        int Size { get; }
    }

    // Keeps the items; Cluster() asks the renderer to put them on the map (items at the same spot form a cluster).
    public class ClusterManager : Java.Lang.Object, GoogleMap.IOnMarkerClickListener, GoogleMap.IOnCameraIdleListener
    {
        private readonly GoogleMap _map;
        private readonly List<Java.Lang.Object> _items = new();
        private readonly Dictionary<Marker, Java.Lang.Object> _markerItems = new();
        private IOnClusterItemClickListener? _itemClick;
        public ClusterManager(Context context, GoogleMap map) { _map = map; Renderer = new View.DefaultClusterRenderer(context, map, this); }
        public View.DefaultClusterRenderer Renderer { get; set; }
        public void SetRenderer(View.DefaultClusterRenderer renderer) => Renderer = renderer;
        public void SetOnClusterItemClickListener(IOnClusterItemClickListener? listener) => _itemClick = listener;
        public bool AddItem(Java.Lang.Object item) { _items.Add(item); return true; }
        public bool AddItems(IEnumerable<Java.Lang.Object> items) { _items.AddRange(items); return true; }
        public bool RemoveItem(Java.Lang.Object item) => _items.Remove(item);
        public void ClearItems() => _items.Clear();

        public void Cluster()
        {
            foreach (var m in _markerItems.Keys) m.Remove();
            _markerItems.Clear();
            // Items group only when their positions print the same to five decimals, whereas the
            // library's algorithm groups items that lie close together on screen at the current
            // zoom.
            foreach (var group in _items.GroupBy(i => (i as IClusterItem)?.Position.ToString() ?? ""))
            {
                var list = group.ToList();
                foreach (var (marker, item) in Renderer.Render(list)) _markerItems[marker] = item;
            }
        }

        public bool OnMarkerClick(Marker marker) =>
            _markerItems.TryGetValue(marker, out var item) && (_itemClick?.OnClusterItemClick(item) ?? false);
        /// <summary>
        /// Camera idle does nothing here, while the library's manager clusters again when the zoom
        /// has changed.
        /// </summary>
        public void OnCameraIdle() { }

        public interface IOnClusterItemClickListener { bool OnClusterItemClick(Java.Lang.Object item); }
    }
}

namespace Android.Gms.Maps.Utils.Clustering.View
{
    public class DefaultClusterRenderer : Java.Lang.Object
    {
        private readonly GoogleMap _map;
        public DefaultClusterRenderer(Context context, GoogleMap map, ClusterManager clusterManager) { _map = map; }
        public int MinClusterSize { get; set; } = 4;
        protected virtual void OnBeforeClusterItemRendered(Java.Lang.Object item, MarkerOptions markerOptions) { }
        protected virtual void OnBeforeClusterRendered(ICluster cluster, MarkerOptions markerOptions) { }
        protected virtual bool ShouldRenderAsCluster(ICluster cluster) => cluster.Size >= MinClusterSize;
        /// <summary>
        /// Every cluster size gets one fixed colour here, while the library's renderer varies the
        /// hue with the cluster size.
        /// </summary>
        public virtual int GetColor(int clusterSize) => unchecked((int)0xFF0099CC);

        internal IEnumerable<(Marker, Java.Lang.Object)> Render(List<Java.Lang.Object> items)
        {
            var cluster = new Cluster(items);
            if (items.Count > 1 && ShouldRenderAsCluster(cluster))
            {
                var o = new MarkerOptions().SetPosition(cluster.Position).SetTitle($"{items.Count} items");
                OnBeforeClusterRendered(cluster, o);
                // A cluster marker maps to its first item, so a tap on it reaches the item click
                // listener with that item, whereas the library sends cluster taps to a separate
                // cluster click listener.
                if (_map.AddMarker(o) is { } m) yield return (m, items[0]);
                yield break;
            }
            foreach (var item in items)
            {
                var o = new MarkerOptions();
                if (item is IClusterItem ci) o.SetPosition(ci.Position).SetTitle(ci.Title).SetSnippet(ci.Snippet);
                OnBeforeClusterItemRendered(item, o);
                if (_map.AddMarker(o) is { } m) yield return (m, item);
            }
        }

        private sealed class Cluster : ICluster
        {
            public Cluster(List<Java.Lang.Object> items) { Items = items; }
            public LatLng Position => (Items.FirstOrDefault() as IClusterItem)?.Position ?? new LatLng(0, 0);
            public ICollection<Java.Lang.Object> Items { get; }
            public int Size => Items.Count;
        }
    }
}
