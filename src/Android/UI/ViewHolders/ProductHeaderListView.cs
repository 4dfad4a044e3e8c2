/*
 * Builds the top of a product page: a 200 dp image with a price label overlaid at its top-left and
 * product labels at its top-right, followed by a strip of product images. Both overlays are added
 * as children of the image view itself. Bind connects the selected image's URL, the points cost,
 * the labels and the image list to these views. The strip is shown or hidden according to
 * ShowImages.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Base.Mvx.Converters;
using Freed.Android.Lists.Mvx;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;
using static Freed.Android.UI.ViewBuilder;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class ProductHeaderListView : BaseViewHolder<ProductHeaderListItem>
    {
        readonly GlideRoundedCornersImageView _image;
        readonly LabelView _priceLabel;
        readonly LabelGroupLayout _labels;
        readonly ProductHeaderImageContainer _container;

        public ProductHeaderListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            (itemView as LinearLayout).Orientation = Orientation.Vertical;
            itemView.SetPadding(Dimensions.HalfPadding, 0);

            // DpToPx turns the fixed 200 dp height into pixels for the screen density.
            _image = CreateView<GlideRoundedCornersImageView>(Context, ViewBuilder.Match, ViewExtensions.DpToPx(200));
            itemView.AddView(_image);

            _priceLabel = CreateView<LabelView>(Context, ViewBuilder.Wrap);
            _priceLabel.SetMargins(Dimensions.HalfPadding);
            _priceLabel.SetPriceLabel();
            // Each overlay is added to _image before AlignToParent places it in a corner of that
            // parent.
            _image.AddView(_priceLabel);
            _priceLabel.AlignToParent(Freed.Android.UI.ViewProperties.XAlign.Left, Freed.Android.UI.ViewProperties.YAlign.Top);

            _labels = CreateView<LabelGroupLayout>(Context, ViewBuilder.Wrap);
            _labels.SetMargins(Dimensions.HalfPadding);
            _image.AddView(_labels);
            _labels.AlignToParent(Freed.Android.UI.ViewProperties.XAlign.Right, Freed.Android.UI.ViewProperties.YAlign.Top);

            _container = CreateView<ProductHeaderImageContainer>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _container.SetMarginTop(Dimensions.HalfPadding);
            itemView.AddView(_container);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<ProductHeaderListView, ProductHeaderListItem>();
            // The binding path goes through SelectedImage, so the displayed image follows whatever
            // that property holds.
            set.Bind(_image).For("Url").To(x => x.SelectedImage.ImageUrl);
            set.Bind(_priceLabel).For("Text").To(x => x.DisplayCostInPoints);
            set.Bind(_labels).For("ProductLabels").To(x => x.Labels);
            set.Bind(_container).For("Images").To(x => x.Images);
            // VisibilityConverter turns ShowImages into a Visibility value. The Images binding
            // above stays in place whether the container is shown or hidden.
            set.Bind(_container).For(x => x.Visibility).To(x => x.ShowImages).WithConversion(new VisibilityConverter(), null);
            set.Apply();
        }
    }
}
