/*
 * Fetches reference data as ListResponse lists under BaseApi's path: languages, countries,
 * translations, fuel types, outage types, vehicle types and payment methods.
 */
using TorbeZo.Core.Attributes;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.CMS;
using Freed.Core.RestApi.SAL.Requests;
using Freed.Core.ApiBase.BL;
using System.Diagnostics;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.Services.Contracts;

namespace TorbeZo.Core.SAL.Implementations;

using System.Threading.Tasks;
using TorbeZo.Core.Services;

class CmsApi : BaseApi, ICmsApi
{
    [DebuggerStepThrough]
    public CmsApi(ITokenHolder tokenHolder, EnvironmentService environmentService) : base(tokenHolder, environmentService)
    {
    }

    /// <summary>
    /// Each method awaits and returns the base call's result, so whatever that task ends with
    /// reaches the caller.
    /// </summary>
    public async Task<ListResponse<LanguageResponse>> FetchLanguages()
    {
        return await Get<ListResponse<LanguageResponse>>("localization/languages");
    }

    public async Task<ListResponse<CountryResponse>> FetchCountries()
    {
        return await Get<ListResponse<CountryResponse>>("localization/countries");
    }

    public async Task<ListResponse<TranslationTypeResponse>> FetchTranslationTypes(int? id = null)
    {
        // With id 7 the path becomes localization/translations/7, and with null the unsuffixed
        // list path is used.
        return await Get<ListResponse<TranslationTypeResponse>>("localization/translations"+(id is null ? string.Empty : $"/{id}"));
    }

    public async Task<ListResponse<FuelTypeResponse>> FetchFuelTypes()
    {
        // The current language id is sent as a query parameter, as in the vehicle-type and
        // payment-method calls. The language and country calls send none.
        return await Get<ListResponse<FuelTypeResponse>>($"refuelinglocations/fuels?language={CoreConfigAttribute.GetLanguageId()}");
    }

    public async Task<ListResponse<OutageTypeResponse>> FetchOutageTypes()
    {
        // The only call in this class made through AuthGet rather than Get.
        return await AuthGet<ListResponse<OutageTypeResponse>>("refuelinglocations/outage/types");
    }

    public async Task<ListResponse<VehicleTypeResponse>> FetchVehicleTypes()
    {
        return await Get<ListResponse<VehicleTypeResponse>>($"refuelinglocations/vehicleTypes?language={CoreConfigAttribute.GetLanguageId()}");
    }

    public async Task<ListResponse<FilterDataResponse>> FetchPaymentMethodes()
    {
        return await Get<ListResponse<FilterDataResponse>>($"refuelinglocations/paymentMethods?language={CoreConfigAttribute.GetLanguageId()}");
    }
}
