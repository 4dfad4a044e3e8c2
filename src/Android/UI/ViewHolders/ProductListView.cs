/*
 * Renders one product in a shop list as a white rounded card. An image sits on the left, with a
 * column to its right holding labels, an orange title and a gray points amount. It binds straight
 * to a ProductResponse rather than to a list item, reading PreviewImage, Title, Labels and
 * DisplayAmountOfPoints from it.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.SAL.Responses.Shop;
using TorbeZo.Core.UI;
using static Freed.Android.UI.ViewBuilder;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class ProductListView : BaseViewHolder<ProductResponse>
    {
        readonly GlideRoundedCornersImageView _image;
        readonly TitleView _title;
        readonly TitleView _amountOfPoints;
        readonly LabelGroupLayout _labels;

        public ProductListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // Bottom padding of HalfPadding spaces consecutive cards apart. With no top padding,
            // that gap comes only from the card above.
            itemView.SetPadding(Dimensions.Padding, 0, Dimensions.Padding, Dimensions.HalfPadding);

            // A GradientDrawable gives the card both its white fill and its rounded corners, which
            // a plain background colour cannot do.
            var gd = new GradientDrawable();
            gd.SetColor(Colors.White.ToColor());
            gd.SetCornerRadius(Dimensions.CornerRadius);

            var container = CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
            container.SetPadding(Dimensions.HalfPadding);
            container.Background = gd;
            itemView.AddView(container);

            // The image is sized from a single 85 dp value converted to pixels, and it comes first
            // in the horizontal card so the text column follows it.
            _image = CreateView<GlideRoundedCornersImageView>(Context, ViewExtensions.DpToPx(85));
            container.AddView(_image);

            var textContainer = CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            textContainer.Orientation = Orientation.Vertical;
            textContainer.SetMarginLeft(Dimensions.Padding);
            container.AddView(textContainer);

            _labels = CreateView<LabelGroupLayout>(Context, ViewBuilder.Wrap);
            // A margin of half of HalfPadding keeps the labels close above the title.
            _labels.SetMarginBottom(Dimensions.HalfPadding / 2);
            textContainer.AddView(_labels);

            _title = CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _title.SetTextColor(Colors.Orange.ToColor());
            _title.SetMarginBottom(Dimensions.HalfPadding);
            textContainer.AddView(_title);

            _amountOfPoints = CreateView<TitleView>(Context, ViewBuilder.Wrap);
            _amountOfPoints.SetTextColor(Colors.TextGray.ToColor());
            textContainer.AddView(_amountOfPoints);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<ProductListView, ProductResponse>();
            set.Bind(_image).For("Url").To(x => x.PreviewImage);
            set.Bind(_title).For("Text").To(x => x.Title);
            // The label group here receives its list through a target named Labels, while the
            // header row binds the same view type through ProductLabels.
            set.Bind(_labels).For("Labels").To(x => x.Labels);
            set.Bind(_amountOfPoints).For("Text").To(x => x.DisplayAmountOfPoints);
            set.Apply();
        }
    }
}
