/*
 * Shows a product title in large orange text on a white container with two rounded corners, and
 * binds the text to the TitleListItem's Title.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.Utils;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;
using static Freed.Android.UI.ViewBuilder;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class ProductTitleListView : BaseViewHolder<TitleListItem>
    {
        readonly TitleView _title;

        public ProductTitleListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            itemView.SetPadding(Dimensions.HalfPadding, 0);

            var gd = new global::Android.Graphics.Drawables.GradientDrawable();
            // The corner radii are CornerRadius, CornerRadius, 0, 0, so two corners are rounded
            // and two stay square. This differs from the product list card, which rounds every
            // corner.
            gd.SetCornerRadii(Dimensions.CornerRadius, Dimensions.CornerRadius, 0, 0);
            gd.SetColor(Colors.White.ToColor());

            var container = CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.SetPadding(Dimensions.HalfPadding);
            container.Background = gd;
            itemView.AddView(container);

            _title = CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            // Orange text at H2 size sets the title apart from the gray subtitle and description
            // rows.
            _title.SetTextColor(Colors.Orange.ToColor());
            _title.SetSize(Fonts.H2FontSize);
            container.AddView(_title);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<ProductTitleListView, TitleListItem>();
            set.Bind(_title).For("Text").To(x => x.Title);
            set.Apply();
        }
    }
}
