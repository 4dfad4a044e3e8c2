/*
 * Renders each location on the map as its own marker and never merges locations into cluster
 * icons. Marker title, snippet, position and icon are taken from ClusterItem.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Utils.Clustering.View;
using System;
using Freed.Android.Base.Mvx.Extensions;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Components
{
    internal class OGClusterRenderer: DefaultClusterRenderer
    {
        public OGClusterRenderer(Context context, GoogleMap map, ClusterManager clusterManager) : base(context, map, clusterManager)
        {
        }

        protected override void OnBeforeClusterItemRendered(Java.Lang.Object item, MarkerOptions markerOptions)
        {
            // The base sets its defaults first, and the lines below then overwrite them. Items
            // that are not ClusterItem keep only the base options.
            base.OnBeforeClusterItemRendered(item, markerOptions);

            if (item is ClusterItem clusterItem)
            {
                markerOptions.SetTitle(clusterItem.Title);
                markerOptions.SetSnippet(clusterItem.Snippet);
                markerOptions.SetPosition(clusterItem.Position);
                markerOptions.SetIcon(clusterItem.Marker);
            }
        }

        protected override bool ShouldRenderAsCluster(ICluster cluster)
        { 
            // Returning false for every cluster means each item is always drawn as an individual
            // marker.
            return false;
        }

        public override int GetColor(int clusterSize)
        {
            // Uses dark green for every cluster size, though cluster icons never appear because
            // ShouldRenderAsCluster always returns false.
            return Colors.DarkGreen.ToColor();
        }
    }
}
