/*
 * A vertical, snapping RecyclerView that shows a list of values and tracks one selected index.
 * Selection changes come from a tap on an item through the adapter's ItemClick, or from the scroll
 * coming to rest on an item through NumberSnapOnScrollListener. Both paths go through Update,
 * which restyles the adapter, scrolls, and reports the index through OnSelect. The non-generic
 * NumberPicker fixes the item type to int.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using AndroidX.RecyclerView.Widget;

namespace TorbeZo.Android.UI.Components.DatePicker
{
    public class NumberPicker : NumberPicker<int>
    {
        public NumberPicker(Context context) : base(context)
        {
        }
    }

    public class NumberPicker<T> : RecyclerView, IPicker, IPickerFormatter<T>
    {
        private PickerTheme _theme = new PickerTheme();
        private int _selectedIndex;
        private List<T> _items = new List<T>();
        private Action<int>? _onSelect;

        public Action<int> OnSelect
        {
            set => _onSelect = value;
        }

        public PickerTheme Theme
        {
            get => _theme;
            set
            {
                _theme = value;
                _adapter.Theme = value;
            }
        }

        public List<T> Items
        {
            get => _items;
            set
            {
                // A reference comparison, so assigning the same list again does not reload the
                // adapter.
                if (value != _items)
                {
                    _items = value;
                    _adapter.Items = _items;
                }
            }
        }

        public Func<T, string> Formatter
        {
            set { _adapter.Formatter = value; }
        }

        private NumberPickerAdapter<T> _adapter;

        public NumberPicker(Context context) : base(context)
        {
            HasFixedSize = true;
            this.OverScrollMode = OverScrollMode.Never;
            this.HorizontalFadingEdgeEnabled = false;
            this.VerticalFadingEdgeEnabled = false;
            // With clipping turned off, rows can be drawn inside the padding that
            // CenterLinearLayoutManager adds, so the first and last rows show when they are
            // centered.
            this.SetClipToPadding(false);
            this.SetClipChildren(false);
            this.SetFadingEdgeLength(0);

            SetLayoutManager(new CenterLinearLayoutManager(context, Vertical, false));
            var snapHelper = new LinearSnapHelper();
            snapHelper.AttachToRecyclerView(this);
            AddOnScrollListener(
                new NumberSnapOnScrollListener(snapHelper, OnPositionChanged,
                    NumberSnapOnScrollListener.Behavior.NOTIFY_ON_SCROLL_STATE_IDLE));

            _adapter = new NumberPickerAdapter<T>();
            SetAdapter(_adapter);
            _adapter.ItemClick -= OnItemClick;
            _adapter.ItemClick += OnItemClick;
        }

        private void OnItemClick(object? sender, int e)
        {
            Update(e);
        }

        private void OnPositionChanged(int value)
        {
            Update(value);
        }

        public void Update(int value, bool fire = true)
        {
            // The same index or -1 (no position) is ignored. Because _selectedIndex starts at 0, a
            // first Update(0) does nothing, and the list already starts at item 0.
            if (value != _selectedIndex && value != -1)
            {
                _selectedIndex = value;
                _adapter.Select(value);
                // When fire is true, the change came from the user or needs an animated change, so
                // the picker scrolls smoothly and calls OnSelect. When fire is false, it jumps to
                // the row silently, which DatePicker uses for the first value.
                if (fire)
                {
                    SmoothScrollToPosition(value);
                    _onSelect?.Invoke(value);
                }
                else
                {
                    ScrollToPosition(value);
                }
            }
        }
    }
}
