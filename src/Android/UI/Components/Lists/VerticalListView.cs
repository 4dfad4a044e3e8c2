using Android.Content;
using Android.Util;
using AndroidX.RecyclerView.Widget;
using Freed.Android.Lists.Mvx;
using TorbeZo.Android.UI.ViewHolders;
using Freed.Core.BL.Contracts;

namespace TorbeZo.Android.UI.Components.Lists;

/// <summary>
/// Android app list view
/// </summary>
public class VerticalListView : BaseRecyclerView
{
    /// <summary>
    /// Vertical list with no overscroll glow, using the default vertical layout manager.
    /// </summary>
    public VerticalListView(Context context) : base(context)
    {
        OverScrollMode = global::Android.Views.OverScrollMode.Never;
        SetLayoutManager(new LinearLayoutManager(context));
        
        AddSelector(typeof(DebugListItem), typeof(IListItem));
    }
}
