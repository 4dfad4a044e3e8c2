/*
 * Shows one LocationResponse as a LocationView, using two mechanisms side by side. Bind sets up
 * only a two-way binding on Collapsed. Update copies every other display value and command
 * straight onto the view each time the holder receives an item. Because those copies are plain
 * assignments, a later change on the same LocationResponse reaches the view only on the next
 * Update.
 */
using Android.Views;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.UI.Components;
using TorbeZo.Core.SAL.Responses.Locations;
using MvvmCross.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders;

internal class LocationItemListView : BaseViewHolder<LocationResponse>
{
    private readonly LocationView _locationView;
    public LocationItemListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        // 8 and 5 are converted from dp to pixels, so the padding scales with screen density.
        itemView.SetPadding(8.DpToPx(), 5.DpToPx());
        _locationView = ViewBuilder.CreateView<LocationView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        itemView.AddView(_locationView);
    }
    protected override void Bind()
    {
        var set = this.CreateBindingSet<LocationItemListView, LocationResponse>();
        // TwoWay lets the view write its collapsed state back to the LocationResponse, so that
        // state is kept with the data rather than with the reused view.
        set.Bind(_locationView).For(x => x.Collapsed).To(x => x.Collapsed).TwoWay();
        set.Apply();
    }
    public override void Update(LocationResponse data, int position, int total)
    {
        base.Update(data, position, total);

        _locationView.DisplayTitle = data.Title;
        _locationView.DisplayAddress = data.Address;
        _locationView.DisplayZipCodeAndCity = data.DisplayZipCodeAndCity;
        // data.FuelTypes is handed to two view properties: FuelsTypes here and Fuels further down.
        _locationView.FuelsTypes = data.FuelTypes;
        _locationView.DisplayFuelTypes = data.DisplayFuelTypes;
        _locationView.DisplayTruckAccessible = data.DisplayTruckAccessible;
        _locationView.SemiSupport = data.SemiSupport;
        _locationView.Fuels = data.FuelTypes;
        _locationView.DisplayOpeningHoursTitle = data.DisplayOpeningHoursTitle;
        _locationView.DisplayAlwaysOpen = data.DisplayAlwaysOpen;
        _locationView.AlwaysOpen = data.AlwaysOpen;
        _locationView.DisplayAcceptedCards = data.DisplayAcceptedCards;
        _locationView.PaymentMethods = data.PaymentMethods;
        _locationView.OpeningHours = data.OpeningHours;
        _locationView.DisplayOpeningShopHoursTitle = data.DisplayOpeningShopHoursTitle;
        _locationView.ShopOpeningsHours = data.ShopOpeningHours;
        _locationView.NavigateCommand = data.NavigationCommand;
        _locationView.FavoriteCommand = data.FavoriteCommand;
        _locationView.TitleColor = data.TitleColor;
        _locationView.ReportCommand = data.ReportCommand;
        _locationView.ServiceNote = data.ServiceNote;
    }
}
