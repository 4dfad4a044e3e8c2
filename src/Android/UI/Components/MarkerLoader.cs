/*
 * Downloads map marker images by URL with Glide, scales each to 48 pixels and stores it as a map
 * BitmapDescriptor in a static dictionary keyed by URL. Callers await LoadUrls for a batch and
 * then read MarkerBitMaps; a URL that was blank, failed or gave no bitmap has no entry.
 */
using System.Collections.Concurrent;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Java.Util.Concurrent;
using Object = Java.Lang.Object;
using Exception = Java.Lang.Exception;

namespace TorbeZo.Android.UI.Components
{
    internal class MarkerLoader : Object, IRequestListener
    {
        private static MarkerLoader _instance;
        /// <summary>
        /// The single instance is created on first access through Instance, since the constructor
        /// is private.
        /// </summary>
        public static MarkerLoader Instance => _instance ?? (_instance = new MarkerLoader());
        private MarkerLoader()
        {
        }
        

        public async Task LoadUrls(string[] urls)
        {
            // Starts every download at once and completes when all have finished; UrlToBitmap
            // catches its own exceptions, so one bad URL does not fault the batch.
            await Task.WhenAll(urls.Select(UrlToBitmap).ToArray());
        }

        private async Task UrlToBitmap(string url)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(url))
                    return;
                // Cached URLs are not fetched again; two copies of one URL in the same batch can
                // both download, and TryAdd keeps whichever is stored first.
                if (MarkerBitMaps.ContainsKey(url))
                    return;
                
                var markerSize = 48;
                var bitmap = await Glide.With(global::Android.App.Application.Context)
                    .AsBitmap()
                    .Load(url)
                    .Apply(new RequestOptions().Override(markerSize))
                    .AddListener(this)
                    .Submit()
                    .GetAsync() as global::Android.Graphics.Bitmap;
                if(bitmap is null)
                    return;
                var markerIcon = global::Android.Gms.Maps.Model.BitmapDescriptorFactory.FromBitmap(bitmap);
                MarkerBitMaps.TryAdd(url, markerIcon);
            }
            catch
            {
            }
        }

        public bool OnLoadFailed(GlideException p0, Object p1, ITarget p2, bool p3)
        {
            // Returning false leaves failure handling to Glide's default behaviour.
            return false;
        }

        public bool OnResourceReady(Object p0, Object p1, ITarget p2, Bumptech.Glide.Load.DataSource p3, bool p4)
        {
            return false;
        }

        /// <summary>
        /// Shared for the whole process; a ConcurrentDictionary because the parallel downloads add
        /// entries to it.
        /// </summary>
        public static ConcurrentDictionary<string, global::Android.Gms.Maps.Model.BitmapDescriptor> MarkerBitMaps =
            new();
    }
}
