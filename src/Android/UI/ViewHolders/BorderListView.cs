/*
 * Draws a list row that is nothing but a thin divider line, with no data shown. The row is inset
 * horizontally and holds a white, padded layout that contains the divider.
 */
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class BorderListView : BaseViewHolder<BorderListItem>
    {
        public BorderListView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            itemView.SetPadding(Dimensions.HalfPadding, 0);

            var Layout = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            Layout.SetPadding(Dimensions.HalfPadding, Dimensions.Padding);
            Layout.SetBackgroundColor(Colors.White.ToColor());

            itemView.AddView(Layout);

            // The height goes through DpToPx so the line stays one density-independent pixel thick
            // on every screen.
            var line = ViewBuilder.CreateView<DividerView>(Context, ViewBuilder.Match, ViewExtensions.DpToPx(1));

            Layout.AddView(line);
        }

        /// <summary>
        /// Left empty because nothing in this row depends on the BorderListItem it is given.
        /// </summary>
        protected override void Bind() { }
    }
}
