/*
 * Shows a plain section subtitle on a white container and binds its text to the SubTitleListItem's
 * Title.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;
using static Freed.Android.UI.ViewBuilder;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class ProductSubTitleListView : BaseViewHolder<SubTitleListItem>
    {
        readonly TitleView _title;

        public ProductSubTitleListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            itemView.SetPadding(Dimensions.HalfPadding, 0);

            var container = CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            // With no top padding, the subtitle stays close to the row above, and the bottom
            // HalfPadding separates it from the next row. The white background and the shared
            // outer HalfPadding line it up with the neighbouring white product rows.
            container.SetPadding(Dimensions.HalfPadding, 0, Dimensions.HalfPadding, Dimensions.HalfPadding);
            container.SetBackgroundColor(Colors.White.ToColor());
            itemView.AddView(container);

            _title = CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.AddView(_title);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<ProductSubTitleListView, SubTitleListItem>();
            set.Bind(_title).For("Text").To(x => x.Title);
            set.Apply();
        }
    }
}
