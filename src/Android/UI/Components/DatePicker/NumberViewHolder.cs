/*
 * Wraps a row's TextView and passes a tap on it to the adapter as the row's current adapter
 * position.
 */
using System;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;

namespace TorbeZo.Android.UI.Components.DatePicker
{
    public class NumberViewHolder<T> : RecyclerView.ViewHolder
    {
        public TextView NumberView;
        public NumberPickerAdapter<T> NumberAdapter;
        private Action<int>? _listener;

        public NumberViewHolder(View itemView, NumberPickerAdapter<T> adapter) : base(itemView)
        {
            NumberView = itemView as TextView;
            NumberAdapter = adapter;
        }

        public void SetClickListener(Action<int> listener)
        {
            _listener = listener;
            // This adds a handler on each call, and the adapter calls it once per created holder.
            NumberView.Click += HandleClick;
        }

        private void HandleClick(object? sender, EventArgs e)
        {
            // The position can be NoPosition (-1) while the row is not bound, and
            // NumberPicker.Update ignores -1.
            _listener?.Invoke(BindingAdapterPosition);
        }
    }
}
