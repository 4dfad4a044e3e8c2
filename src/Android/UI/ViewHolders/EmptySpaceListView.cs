/*
 * Shows an empty spacer row whose height comes from the item's Height in dp, set on every Update.
 */
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Core.BL.ListItems;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class EmptySpaceListView : BaseViewHolder<EmptySpaceListItem>
    {
        public EmptySpaceListView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
        }

        protected override void Bind() { }

        public override void Update(EmptySpaceListItem data, int position, int total)
        {
            base.Update(data, position, total);

            var layout = ItemView.LayoutParameters;

            // With no layout parameters yet, the height is not set and the row keeps whatever size
            // it already has.
            if (layout == null)
                return;

            // Height is in dp. For example, 16 becomes 16 × the screen density in pixels.
            layout.Height = ViewExtensions.DpToPx(data.Height);
            // The parameters are assigned back so the view lays itself out again with the new
            // height.
            ItemView.LayoutParameters = layout;
        }
    }
}
