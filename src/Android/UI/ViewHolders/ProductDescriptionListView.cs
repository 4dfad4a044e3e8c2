/*
 * Shows a product description block: a gray title with smaller gray body text beneath it, on a
 * white vertical container. Bind feeds the title and body from the ProductDescriptionListItem. The
 * same Description string also drives the body's visibility through a converter.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Base.Mvx.Converters;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.Utils;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.Common.ValueConverters;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;
using static Freed.Android.UI.ViewBuilder;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class ProductDescriptionListView : BaseViewHolder<ProductDescriptionListItem>
    {
        readonly TitleView _title;
        readonly TextView _description;

        public ProductDescriptionListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // This row uses the same outer horizontal HalfPadding as the other product detail
            // rows, so their white containers share the same side edges.
            itemView.SetPadding(Dimensions.HalfPadding, 0);

            var container = CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            // The container is padded only horizontally, so the vertical gap between title and
            // body comes from the top margin on the description.
            container.SetPadding(Dimensions.HalfPadding, 0);
            container.SetBackgroundColor(Colors.White.ToColor());
            container.Orientation = Orientation.Vertical;
            itemView.AddView(container);

            _title = CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _title.SetTextColor(Colors.TextGray.ToColor());
            container.AddView(_title);

            _description = CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _description.SetTextColor(Colors.TextGray.ToColor());
            _description.SetSize(Fonts.P2FontSize);
            _description.SetMarginTop(Dimensions.HalfPadding);
            container.AddView(_description);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<ProductDescriptionListView, ProductDescriptionListItem>();
            set.Bind(_title).For("Text").To(x => x.Title);
            set.Bind(_description).For("Text").To(x => x.Description);
            // Description is bound twice: once as the text, and once through
            // StringVisibilityConverter as the Visibility of the same TextView. The title has no
            // visibility binding.
            set.Bind(_description).For(x => x.Visibility).To(x => x.Description).WithConversion(new StringVisibilityConverter(), null);
            set.Apply();
        }
    }
}
