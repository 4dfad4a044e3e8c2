using AndroidX.RecyclerView.Widget;

namespace TorbeZo.Android.UI.Components.Lists;

/// <summary>
/// Reports the list's vertical scroll offset after each scroll.
/// </summary>
public class PaginationScrollListener(Action<float> onScroll) : RecyclerView.OnScrollListener
{
    public override void OnScrolled(RecyclerView recyclerView, int dx, int dy) => onScroll(recyclerView.ComputeVerticalScrollOffset());
}
