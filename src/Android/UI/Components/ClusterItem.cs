/*
 * Wraps one LocationResponse as a Google Maps cluster item. Its position, title, snippet and icon
 * all come from that response, and OGClusterRenderer reads them when it builds each marker.
 */
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using TorbeZo.Core.SAL.Responses.Locations;
using Java.Lang;

namespace TorbeZo.Android.UI.Components
{
    internal class ClusterItem : Java.Lang.Object, IClusterItem
    {
        public LocationResponse LocationResponse { get; }

        /// <summary>
        /// A private constructor makes Create the only way to build an item.
        /// </summary>
        private ClusterItem(LocationResponse locationResponse) { LocationResponse = locationResponse; }

        public static ClusterItem Create(LocationResponse locationResponse) => new ClusterItem(locationResponse);
        public LatLng Position
        {
            get
            {
                // Builds a new LatLng on every read, so later changes to the response's
                // coordinates show up in Position.
                return new LatLng(LocationResponse.Latitude, LocationResponse.Longitude);
            }
        }

        public string Snippet
        {
            get
            {
                // The snippet holds the location Id rather than descriptive text.
                return LocationResponse.Id;
            }
        }

        public string Title
        {
            get 
            { 
                return LocationResponse.Title;
            }
        }

        public Java.Lang.Float ZIndex
        {
            get 
            { 
                // Every item reports the same z-index of 0.
                return Float.ValueOf(0);
            }
        }

        public BitmapDescriptor Marker
        {
            get
            {
                // The icon is found by MarkerUrl in the shared MarkerLoader.MarkerBitMaps cache.
                // If the URL is empty or has no cached bitmap, Marker returns null.
                if (!string.IsNullOrEmpty(LocationResponse.MarkerUrl) && MarkerLoader.MarkerBitMaps.TryGetValue(LocationResponse.MarkerUrl, out var bitmap))
                {
                    return bitmap;
                }
                return null; 
            }
        }
    } 
}
