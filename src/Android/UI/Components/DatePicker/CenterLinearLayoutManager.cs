/*
 * A vertical or horizontal LinearLayoutManager that pads its RecyclerView so the first and last
 * items can scroll to the middle of the view. Each time the first or last adapter item is
 * measured, the padding is set to half of the free space around that item. OnAttachedToWindow
 * records the RecyclerView so MeasureChildWithMargins can pad it.
 */
using System;
using Android.Content;
using AndroidX.RecyclerView.Widget;

namespace TorbeZo.Android.UI.Components.DatePicker
{
    public class CenterLinearLayoutManager : LinearLayoutManager
    {
        private RecyclerView? _recyclerView;

        public CenterLinearLayoutManager(Context context)
            : base(context)
        {
        }

        public CenterLinearLayoutManager(Context context, int orientation, bool reverseLayout)
            : base(context, orientation, reverseLayout)
        {
        }

        public override void OnLayoutChildren(RecyclerView.Recycler? recycler, RecyclerView.State? state)
        {
            // On the first layout there are no children yet, so item 0 is measured and recycled
            // right away. This sets the centering padding before the base class places any rows.
            if (ChildCount == 0 && state != null && state.ItemCount > 0)
            {
                var v = recycler?.GetViewForPosition(0);
                if (v != null)
                {
                    MeasureChildWithMargins(v, 0, 0);
                    recycler?.RecycleView(v);
                }
            }

            base.OnLayoutChildren(recycler, state);
        }

        public override void OnAttachedToWindow(RecyclerView? view)
        {
            _recyclerView = view;
            base.OnAttachedToWindow(view);
        }

        public override void MeasureChildWithMargins(global::Android.Views.View? child, int widthUsed, int heightUsed)
        {
            // The position is null when the child has no RecyclerView layout params, and that case
            // returns early like any middle item.
            var p = (child?.LayoutParameters as RecyclerView.LayoutParams)?.AbsoluteAdapterPosition;
            base.MeasureChildWithMargins(child, widthUsed, heightUsed);
            if (p != 0 && p != ItemCount - 1)
                return;
            switch (this.Orientation)
            {
                case Horizontal:
                    // Example: a view 360 px wide with a 120 px item gives (360 - 120) / 2 = 120
                    // px of start and end padding. Math.Max stops the padding from going negative
                    // when the item is larger than the view.
                    int width = Math.Max((Width - child!.MeasuredWidth) / 2, 0);
                    if (p == 0 || p == ItemCount - 1)
                    {
                        _recyclerView?.SetPaddingRelative(width, 0, width, 0);
                    }

                    break;
                case Vertical:
                    // Example: a 360 px tall list with 120 px rows gets 120 px of top and bottom
                    // padding, so row 0 can sit in the middle third.
                    int height = Math.Max((this.Height - child!.MeasuredHeight) / 2, 0);
                    if (p == 0 || p == ItemCount - 1)
                    {
                        _recyclerView?.SetPaddingRelative(0, height, 0, height);
                    }

                    break;
            }
        }
    }
}
