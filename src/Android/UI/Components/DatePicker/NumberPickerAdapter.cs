/*
 * A RecyclerView adapter that shows each item as a centered TextView row and restyles every row
 * when the selection moves. The text comes from Formatter when one is set. Otherwise int values
 * below 10 get a leading zero, and other values use ToString. Taps are passed out through
 * ItemClick as adapter positions.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Freed.Android.UI;
using Freed.Android.Utils;

namespace TorbeZo.Android.UI.Components.DatePicker
{
    public class NumberPickerAdapter<T> : RecyclerView.Adapter, IPicker, IPickerFormatter<T>
    {
        public PickerTheme? Theme { get; set; }


        public override int ItemCount => Items.Count;

        private List<T> _items = new List<T>();
        private Func<T, string>? _formatter;
        private int _selected;

        public NumberPickerAdapter()
        {
        }

        public Func<T, string> Formatter
        {
            set => _formatter = value;
        }

        public List<T> Items
        {
            get => _items;
            set
            {
                _items = value;
                // Every row is rebound, so the selection styling is applied again for the new
                // list.
                NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Refers to the holder that was bound most recently.
        /// </summary>
        public NumberViewHolder<T>? Holder;

        public void Select(int index)
        {
            _selected = index;
            // Every row is rebound so the old selected row returns to the default style and the
            // new one takes the selected style.
            NotifyDataSetChanged();
        }

        public event EventHandler<int>? ItemClick;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            T item = Items[position];
            // Example: int 5 becomes "05" and 12 stays "12". Non-int items use ToString as is.
            string str = (item!.GetType() == typeof(int))
                ? (((int.Parse(item.ToString()) < 10) ? $"0{item}" : $"{item}"))
                : item.ToString()!;

            Holder = holder as NumberViewHolder<T>;
            Holder.NumberView.Text = (_formatter != null) ? _formatter(item) : str;
            // The selected row uses the theme's selected font and color. Without a theme, both
            // states fall back to black text and size 16.
            Holder.NumberView.SetFont(position == _selected ? Theme?.SelectedTypeFace : Theme?.DefaultTypeFace);
            Holder.NumberView.SetTextColor(position == _selected
                ? (Theme?.SelectedColor ?? Color.Black)
                : (Theme?.DefaultColor ?? Color.Black));
            Holder.NumberView.SetSize(Theme?.TextSize ?? 16);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Row height comes from the theme, and is 0 when there is no theme.
            TextView view = ViewBuilder.CreateView<TextView>(parent.Context, ViewBuilder.Match, Theme?.ItemHeight ?? 0);
            view.Gravity = GravityFlags.Center;
            var holder = new NumberViewHolder<T>(view, this);
            holder.SetClickListener(OnClick);
            return holder;
        }

        private void OnClick(int position)
        {
            ItemClick?.Invoke(this, position);
        }
    }
}
