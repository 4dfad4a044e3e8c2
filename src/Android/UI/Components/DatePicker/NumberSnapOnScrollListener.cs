/*
 * A scroll listener that works out which adapter position the SnapHelper would snap to. It calls a
 * callback only when that position differs from the last one reported. Behavior picks whether the
 * check runs on every scroll step or once scrolling becomes idle.
 */
using System;
using AndroidX.RecyclerView.Widget;
using RecyclerViewOnScrollListener = AndroidX.RecyclerView.Widget.RecyclerView.OnScrollListener;

namespace TorbeZo.Android.UI.Components.DatePicker
{
    public class NumberSnapOnScrollListener : RecyclerViewOnScrollListener
    {
        private Behavior _behavior;
        private SnapHelper _snapHelper;
        /// <summary>
        /// This starts at NoPosition, so the first check always reports a position.
        /// </summary>
        private int _snapPosition = RecyclerView.NoPosition;
        private Action<int> _onSnapPositionChanged;

        public NumberSnapOnScrollListener(SnapHelper snapHelper, Action<int> OnSnapPositionChanged,
            Behavior behavior = Behavior.NOTIFY_ON_SCROLL)
        {
            _behavior = behavior;
            _snapHelper = snapHelper;
            _onSnapPositionChanged = OnSnapPositionChanged;
        }

        public enum Behavior
        {
            NOTIFY_ON_SCROLL,
            NOTIFY_ON_SCROLL_STATE_IDLE
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            if (_behavior == Behavior.NOTIFY_ON_SCROLL)
            {
                NotifySnapPositionChange(recyclerView);
            }
        }

        private int GetSnapPosition(RecyclerView recyclerView)
        {
            RecyclerView.LayoutManager? layoutManager = recyclerView.GetLayoutManager();
            var snapView = _snapHelper.FindSnapView(layoutManager);
            // With no snap view, for example when nothing is laid out, position 0 is reported.
            if (snapView == null)
                return 0;
            return layoutManager?.GetPosition(snapView) ?? 0;
        }

        /**
        * Called when the scroll state changes.
        */
        public override void OnScrollStateChanged(RecyclerView recyclerView, int newState)
        {
            if ((_behavior == Behavior.NOTIFY_ON_SCROLL_STATE_IDLE) &&
                (newState == RecyclerView.ScrollStateIdle))
            {
                NotifySnapPositionChange(recyclerView);
            }
        }

        private void NotifySnapPositionChange(RecyclerView recyclerView)
        {
            var snapPosition = GetSnapPosition(recyclerView);
            // Repeated checks that land on the same item produce no callback.
            var snapPositionChanged = _snapPosition != snapPosition;
            if (snapPositionChanged)
            {
                _onSnapPositionChanged.Invoke(snapPosition);
                // The callback runs before the new position is recorded, so a callback that sets
                // off another check compares it with the old position.
                _snapPosition = snapPosition;
            }
        }
    }
}
