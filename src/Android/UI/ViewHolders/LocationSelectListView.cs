/*
 * Builds a location row and binds its three texts to a LocationResponse. The title, address and
 * zip/city lines are stacked on the left, with a chevron on the right and a divider underneath.
 * The item view is forced into vertical orientation so the row and the divider stack. The row
 * itself is a horizontal LinearLayout whose text column takes all the width the chevron leaves.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Android.Utils;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.UI;
using MvvmCross.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class LocationSelectListView : BaseViewHolder<LocationResponse>
    {
        private readonly TitleView _title;
        private readonly TextView _address;
        private readonly TextView _zipCodeAndCity;

        /// <summary>
        /// The cast on the next line throws if the item view is not a LinearLayout, so the layout
        /// depends on it being one.
        /// </summary>
        public LocationSelectListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            (itemView as LinearLayout)!.Orientation = Orientation.Vertical;
            var listItem = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            listItem.SetPadding(Dimensions.Padding, Dimensions.HalfPadding);
            listItem.SetGravity(GravityFlags.CenterVertical);
            itemView.AddView(listItem);

            // A width of 0 with weight 1 lets this column stretch over whatever space the
            // IconSize24 chevron does not use. Long text therefore wraps instead of pushing the
            // chevron off the row.
            var container = ViewBuilder.CreateView<LinearLayout>(Context, 0, ViewBuilder.Wrap);
            container.Orientation = Orientation.Vertical;
            listItem.AddView(container);
            container.SetWeight(1);

            _title = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.AddView(_title);

            // The address and zip/city lines share the same gray color, P1 font size and regular
            // font, which sets them apart from the title.
            _address = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _address.SetTextColor(Colors.TextGray.ToColor());
            _address.SetSize(Fonts.P1FontSize);
            _address.SetFont(Fonts.RegularFont.ToFont());
            container.AddView(_address);

            _zipCodeAndCity = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _zipCodeAndCity.SetTextColor(Colors.TextGray.ToColor());
            _zipCodeAndCity.SetSize(Fonts.P1FontSize);
            _zipCodeAndCity.SetFont(Fonts.RegularFont.ToFont());
            container.AddView(_zipCodeAndCity);

            var icon = ViewBuilder.CreateView<ChevronRightView>(Context, Dimensions.IconSize24);
            listItem.AddView(icon);

            // The divider is added to the item view rather than to the row, so it runs beneath the
            // whole row.
            var divider = ViewBuilder.CreateView<DividerView>(Context);
            itemView.AddView(divider);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<LocationSelectListView, LocationResponse>();
            set.Bind(_title).For(v => v.Text).To(x => x.Title);
            set.Bind(_address).For(v => v.Text).To(x => x.Address);
            set.Bind(_zipCodeAndCity).For(v => v.Text).To(x => x.DisplayZipCodeAndCity);
            set.Apply();
        }
    }
}
