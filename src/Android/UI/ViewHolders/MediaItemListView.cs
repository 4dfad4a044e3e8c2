/*
 * Shows one selected media item as a 60dp image thumbnail with rounded corners and a small delete
 * button pinned to its top-right corner. Bind supplies the image bytes and the delete command from
 * a MediaSelectItem.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.BL.ListItems;
using MvvmCross.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class MediaItemListView : BaseViewHolder<MediaSelectItem>
    {
        private readonly GlideImageView _image;
        private readonly IconButton _delete;

        public MediaItemListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            var layoutParams = itemView.LayoutParameters;
            // If the item view has no layout parameters, it keeps its default size. Otherwise it
            // is fixed at 60dp high and sized to its content in width.
            if (layoutParams != null)
            {
                layoutParams.Height = 60.DpToPx();
                layoutParams.Width = ViewBuilder.Wrap;
            }
            // Padding is added on the right only, which spaces neighbouring thumbnails apart in a
            // horizontal list.
            itemView.SetPaddingRight(Dimensions.Padding);
            
            var container = ViewBuilder.CreateView<RelativeLayout>(Context, 60.DpToPx());
            itemView.AddView(container);
            
            var drawable = new GradientDrawable();
            drawable.SetCornerRadius(Dimensions.CornerRadius);
            
            _image = ViewBuilder.CreateView<GlideImageView>(Context, 60.DpToPx());
            _image.Background = drawable;
            // ClipToOutline makes the image follow the rounded background's outline, so its
            // corners are cut to CornerRadius.
            _image.ClipToOutline = true;
            container.AddView(_image);

            _delete = ViewBuilder.CreateView<IconButton>(Context, Dimensions.IconSize24);
            _delete.SetMargins(4.DpToPx());
            container.AddView(_delete);
            _delete.AlignToParent(ViewProperties.XAlign.Right, ViewProperties.YAlign.Top);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<MediaItemListView, MediaSelectItem>();
            // The button receives the command itself as its DataContext, instead of a view model.
            set.Bind(_delete).For("DataContext").To(x => x.DeleteCommand);
            set.Bind(_image).For(v => v.Bytes).To(x => x.Bytes);
            set.Apply();
        }
    }
}
