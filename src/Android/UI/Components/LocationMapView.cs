/*
 * Embeds a Google map that shows location markers with downloaded icons, centers on the current or
 * a searched location, and reports marker taps through TappedCommand. The constructor drives the
 * MapView lifecycle itself and requests the map asynchronously. Until OnMapReady runs, _googleMap
 * is null, so the marker and location setters only store their values or do nothing. OnMapReady
 * then applies the map settings, positions the camera and draws any markers that were stored
 * earlier. Dispose pauses and destroys the map.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Core.SAL.Responses.Locations;
using Freed.Android.UI;
using Freed.Core.Commands;
using Freed.Core.Events.Args;
using Freed.Core.Extensions;
using Location = Freed.Core.BL.Location;

namespace TorbeZo.Android.UI.Components;

internal class LocationMapView : MapView, IOnMapReadyCallback, GoogleMap.IOnMarkerClickListener
{
    private GoogleMap _googleMap;
    private bool? _hasLocationPermission;
    /// <summary>
    /// The permission is checked once and cached. If the context is not an IAppBaseActivity the
    /// result is false.
    /// </summary>
    private bool HasLocationPermission => _hasLocationPermission ??= Context is IAppBaseActivity activity && activity.HasLocationPermission();
    private ObservableCollection<LocationResponse> _markers;
    private Location _currentLocation;
    /// <summary>
    /// A single-slot semaphore makes overlapping AddMarkers calls, such as map readiness and a new
    /// Markers value, run one after another so their clear-and-add steps do not interleave.
    /// </summary>
    private SemaphoreSlim SemaphoreSlim { get; } = new(1, 1);

    public LocationMapView(Context context) : base(context)
    {
        // MapView needs its lifecycle calls forwarded, and this view makes them itself at
        // construction.
        OnCreate(null);
        OnResume();
        GetMapAsync(this);
    }

    public void OnMapReady(GoogleMap googleMap)
    {
        _googleMap = googleMap;
        _googleMap.UiSettings.CompassEnabled = false;
        _googleMap.UiSettings.MapToolbarEnabled = false;
        _googleMap.MyLocationEnabled = HasLocationPermission;
        _googleMap.UiSettings.MyLocationButtonEnabled = HasLocationPermission;
        _googleMap.SetInfoWindowAdapter(null);
        _googleMap.SetOnMarkerClickListener(this);

        if (HasLocationPermission) UpdateLocation();
        else googleMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(50.61, 9.806), 4.5f)); // it is somewhere in Germany

        // Markers assigned before the map was ready were stored but not drawn, because AddMarkers
        // returned early without setting the flag; they are drawn here.
        if (!HasSetInitialMarkers)
            AddMarkers();

        MoveMyLocationButton();
    }

    private void MoveMyLocationButton()
    {
        if (!HasLocationPermission) return;
        var view = FindViewWithTag("GoogleMapMyLocationButton");
        if (view == null) return;

        // Moves the My Location button down by the padding plus a button height, and in from the
        // right edge.
        view.SetMargins(0, Dimensions.Padding + Dimensions.ButtonHeight, Dimensions.Padding, 0);
    }

    public ObservableCollection<LocationResponse> Markers
    {
        set
        {
            // Null or empty input clears the drawn markers but leaves the stored _markers
            // unchanged.
            if (value == null || value.Count == 0)
            {
                RemoveMarkers();
                return;
            }

            _markers = value;
            AddMarkers();
        }
    }

    public Location CurrentLocation
    {
        get => _currentLocation;
        set
        {
            _currentLocation = value;
            UpdateLocation();
        }
    }

    public LocationResponse SearchedLocation
    {
        set
        {
            // A latitude or longitude of exactly 0 is treated as no location, and the camera does
            // not move.
            if (value == null || value.Latitude == 0 || value.Longitude == 0) return;

            _googleMap?.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(value.Latitude, value.Longitude), 13));
        }
    }

    private void RemoveMarkers()
    {
        _googleMap?.Clear();
    }

    public bool HasSetInitialMarkers { get; set; }

    private async void AddMarkers()
    {
        if (_googleMap == null || _markers == null) return;

        try
        {
            await SemaphoreSlim.WaitAsync();

            RemoveMarkers();

            HasSetInitialMarkers = true;

            // Each distinct marker URL is requested once, however many locations share it.
            var markerUrls = _markers.DistinctBy(i => i.MarkerUrl).Select(i => i.MarkerUrl).ToArray();
            await MarkerLoader.Instance.LoadUrls(markerUrls);

            foreach (var marker in _markers)
            {
                // Locations without a URL, or whose bitmap did not load, are skipped rather than
                // drawn with a default icon.
                if (marker.MarkerUrl == null) continue;
                if (!MarkerLoader.MarkerBitMaps.TryGetValue(marker.MarkerUrl, out var image)) continue;
            
                // The snippet carries the location Id, which OnMarkerClick uses to find the tapped
                // response.
                var m = new MarkerOptions()
                    .SetPosition(new LatLng(marker.Latitude, marker.Longitude))
                    .SetTitle(marker.Title)
                    .SetSnippet(marker.Id)
                    .SetIcon(image);
                _googleMap.AddMarker(m);
            }
        }
        finally
        {
            SemaphoreSlim.Release();
        }
    }

    private void UpdateLocation()
    {
        if (CurrentLocation == null || _googleMap == null) return;
        _googleMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(CurrentLocation.Lat, CurrentLocation.Lon), 10));
    }

    public FreedCommand TappedCommand { get; set; }

    public bool OnMarkerClick(Marker marker)
    {
        _googleMap?.AnimateCamera(CameraUpdateFactory.NewLatLng(marker.Position));

        // If no stored location has that Id, the command runs with null.
        var item = _markers?.FirstOrDefault(i => i.Id == marker.Snippet);
        TappedCommand?.Execute(item);
        // Returning true consumes the click, so the map's default marker behavior does not run;
        // the camera move above replaces it.
        return true;
    }

    protected override void Dispose(bool disposing)
    {
        // The map is paused and destroyed only on explicit disposal, not during finalization.
        if (disposing)
        {
            OnPause();
            OnDestroy();
        }

        base.Dispose(disposing);
    }
}
