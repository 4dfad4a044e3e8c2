/*
 * Caches CMS reference lists in memory for the login session: countries, fuel, outage and vehicle
 * types, and payment methods. All of them are dropped when TokenHolder raises its logout event.
 * Each async Fetch method loads its list from ICmsApi on first use and returns the stored list
 * after that. The two synchronous overloads never call the API; they only filter the fuel types or
 * payment methods already fetched.
 */
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.CMS;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.Services.Auth;

namespace TorbeZo.Core.Services;

internal class CmsService
{
    ICmsApi CmsApi { get; }

    public CmsService(ICmsApi cmsApi)
    {
        CmsApi = cmsApi;

        // Subscribing here ties the cache to the login session, so after logout the next Fetch
        // call goes back to the API.
        TokenHolder.OnLogoutEvent += OnLogout;
    }

    /// <summary>
    /// Nulling each property is what makes the ??= in the Fetch methods call the API again.
    /// </summary>
    public void OnLogout(object sender, EventArgs e)
    {
        FuelTypes = null;
        OutageTypeResponses = null;
        VehicleTypeResponses = null;
        PaymentMethodResponses = null;
        CountryResponses = null;
    }

    ListResponse<FuelTypeResponse> FuelTypes { get; set; }
    ListResponse<OutageTypeResponse> OutageTypeResponses { get; set; }
    ListResponse<VehicleTypeResponse> VehicleTypeResponses { get; set; }
    ListResponse<FilterDataResponse> PaymentMethodResponses { get; set; }
    ListResponse<CountryResponse> CountryResponses { get; set; }

    public async Task<CountryListItem[]> FetchCountriesListItems()
    {
        // A failed fetch yields an empty list, so this never throws and returns an empty array
        // instead.
        var fetchcountries = await FetchCountries().ContinueWith(task => !task.IsCompletedSuccessfully ? new() : task.Result);
        return fetchcountries.Select(i => new CountryListItem(i)).ToArray();
    }

    /// <summary>
    /// A failed API task becomes an empty list. Because that list is not null, it is stored as
    /// well, and countries stay empty until logout clears them.
    /// </summary>
    async Task<ListResponse<CountryResponse>> FetchCountries() => CountryResponses ??= await CmsApi.FetchCountries().ContinueWith(task => !task.IsCompletedSuccessfully ? new() : task.Result);
    
    public async Task<ListResponse<FuelTypeResponse>> FetchFuelTypes() => FuelTypes ??= await CmsApi.FetchFuelTypes().ContinueWith(task => !task.IsCompletedSuccessfully ? new() : task.Result);
    /// <summary>
    /// Reads only the cached FuelTypes, so it returns an empty array until the async FetchFuelTypes
    /// has run. For example, ids [1, 3] keep just the responses whose Id converts to 1 or 3.
    /// </summary>
    public FuelTypeResponse[] FetchFuelTypes(List<int> fuelTypes) => fuelTypes is null ? [] : FuelTypes?.Where(i => fuelTypes.Contains(Convert.ToInt32(i.Id))).ToArray() ?? [];
    /// <summary>
    /// Works like the fuel type filter, but matches on each entry's Type and relies on
    /// FetchPaymentMethodes() having run first.
    /// </summary>
    public FilterDataResponse[] FetchPaymentMethodes(List<int> paymentMethodes) => paymentMethodes is null ? [] : PaymentMethodResponses?.Where(i => paymentMethodes.Contains(Convert.ToInt32(i.Type))).ToArray() ?? [];
    public async Task<ListResponse<OutageTypeResponse>> FetchOutageTypes() => OutageTypeResponses ??= await CmsApi.FetchOutageTypes().ContinueWith(task => !task.IsCompletedSuccessfully ? new() : task.Result);
    public async Task<ListResponse<VehicleTypeResponse>> FetchVehicleTypes() => VehicleTypeResponses ??= await CmsApi.FetchVehicleTypes().ContinueWith(task => !task.IsCompletedSuccessfully ? new() : task.Result);
    public async Task<ListResponse<FilterDataResponse>> FetchPaymentMethodes() => PaymentMethodResponses ??= await CmsApi.FetchPaymentMethodes().ContinueWith(task => !task.IsCompletedSuccessfully ? new() : task.Result);
}
