using System;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using Freed.Android.Lists.Mvx;
using TorbeZo.Android.UI.ViewHolders;
using Freed.Core.BL.Contracts;

namespace TorbeZo.Android.UI.Components.Lists;

/// <summary>
/// Android app list view
/// </summary>
public class HorizontalListView : BaseRecyclerView
{
    /// <summary>
    /// Horizontal manager used both for layout and to find the current page.
    /// </summary>
    public readonly LinearLayoutManager Manager;

    /// <summary>
    /// Action on page view changed
    /// </summary>
    public event EventHandler<int> PageSelected;
    
    public HorizontalListView(Context context) : base(context)
    {
        OverScrollMode = OverScrollMode.Never;
        // Fixed size skips relayout when adapter contents change; item changes must not alter the
        // list's own size.
        HasFixedSize = true;
        
        Manager = new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false);
        NestedScrollingEnabled = false;

        SetLayoutManager(Manager);
        
        AddSelector(typeof(DebugListItem), typeof(IListItem));
        
        // Reports the page from scroll events; nothing is reported until the list scrolls.
        AddOnScrollListener(new PageScrollListener(Manager, OnPageSelected));
    }

    private void OnPageSelected(int position)
    {
        PageSelected?.Invoke(this, position);
    }
}

/// <summary>
/// On page scrolled support
/// </summary>
public class PageScrollListener : RecyclerView.OnScrollListener
{
    private readonly LinearLayoutManager _manager;
    private readonly Action<int> _action;

    public PageScrollListener(LinearLayoutManager manager, Action<int> action)
    {
        _manager = manager;
        _action = action;
    }

    public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
    {
        base.OnScrolled(recyclerView, dx, dy);

        // Returns -1 when no item is fully visible, e.g. mid-swipe between wide items; those
        // frames are skipped.
        var index = _manager.FindFirstCompletelyVisibleItemPosition();
        if (index > RecyclerView.NoPosition)
        {
            // Fires on every scroll frame with a full item visible, so the same index is reported
            // repeatedly.
            _action?.Invoke(index);
        }
    }
}
