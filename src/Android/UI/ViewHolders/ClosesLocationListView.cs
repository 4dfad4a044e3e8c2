/*
 * Shows a "closest location" card inside a list row. The constructor wraps a ClosesLocationView in
 * a white background with rounded corners. Bind then copies the item's title, name, address,
 * zip-and-city text, title colour and command onto the view's matching properties.
 */
using Android.Graphics.Drawables;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class ClosesLocationListView : BaseViewHolder<ClosesLocationListItem>
    {
        private readonly ClosesLocationView _view;

        public ClosesLocationListView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // The outer row gets horizontal padding and half-height vertical padding, so
            // neighbouring cards stay apart.
            itemView.SetPadding(Dimensions.Padding, Dimensions.HalfPadding);

            _view = ViewBuilder.CreateView<ClosesLocationView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _view.SetPadding(Dimensions.HalfPadding, Dimensions.Padding);

            // A GradientDrawable is used rather than a plain colour so the white background can
            // have rounded corners, 10 dp converted to pixels.
            var drawable = new GradientDrawable();
            drawable.SetColor(Colors.White.ToColor());
            drawable.SetCornerRadius(ViewExtensions.DpToPx(10));

            _view.Background = drawable;

            itemView.AddView(_view);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<ClosesLocationListView, ClosesLocationListItem>();
            set.Bind(_view).For(x => x.Title).To(x => x.Title);
            set.Bind(_view).For(x => x.Name).To(x => x.Name);
            set.Bind(_view).For(x => x.Address).To(x => x.Address);
            set.Bind(_view).For(x => x.ZipAndCity).To(x => x.ZipAndCity);
            // The item's Command is exposed on the view as ButtonCommand. The view decides what
            // triggers it.
            set.Bind(_view).For(x => x.ButtonCommand).To(x => x.Command);
            set.Bind(_view).For(x => x.TitleColor).To(x => x.TitleColor);
            set.Apply();
        }
    }
}
