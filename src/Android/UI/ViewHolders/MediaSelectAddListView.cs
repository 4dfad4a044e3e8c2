/*
 * Renders the add cell of a media list as a 60 by 60dp tile with a white rounded background and a
 * dashed border. The tile centres an icon button whose DataContext is bound to the item's
 * AddCommand.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;
using MvvmCross.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class MediaSelectAddListView : BaseViewHolder<MediaSelectAddListItem>
    {
        private readonly IconButton _addButton;

        public MediaSelectAddListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            var layoutParams = itemView.LayoutParameters;
            if (layoutParams != null)
            {
                layoutParams.Height = 60.DpToPx();
                layoutParams.Width = 60.DpToPx();
                // Assigning the parameters back applies the new size to the view.
                itemView.LayoutParameters = layoutParams;
            }
            var drawable = new GradientDrawable();
            drawable.SetColor(Colors.White.ToColor());
            drawable.SetCornerRadius(Dimensions.CornerRadius);
            // The stroke is 2dp wide and drawn in the Border color, as 8dp dashes with 4dp gaps.
            drawable.SetStroke(2.DpToPx(), Colors.Border.ToColor(), 8.DpToPx(), 4.DpToPx());
            (itemView as global::Android.Widget.LinearLayout).SetGravity(GravityFlags.Center);
            itemView.Background = drawable;
            // At 55dp the button nearly fills the 60dp tile, leaving 2.5dp on each side once
            // centred.
            _addButton = ViewBuilder.CreateView<IconButton>(Context, 55.DpToPx());
            itemView.AddView(_addButton);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<MediaSelectAddListView, MediaSelectAddListItem>();
            set.Bind(_addButton).For("DataContext").To(x => x.AddCommand);
            set.Apply();
        }
    }
}
