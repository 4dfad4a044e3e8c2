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

/// <summary>
/// Client for the content service's reference data: languages, countries, translations and the
/// lookup lists used by filters and reports.
/// </summary>
class CmsApi : BaseApi, ICmsApi
{
    [DebuggerStepThrough]
    public CmsApi(ITokenHolder tokenHolder, EnvironmentService environmentService) : base(tokenHolder, environmentService)
    {
    }

    public async Task<ListResponse<LanguageResponse>> FetchLanguages()
    {
        var response = await Get<ListResponse<LanguageResponse>>($"localization/languages");

        return response;
    }

    public async Task<ListResponse<CountryResponse>> FetchCountries()
    {
        var response = await Get<ListResponse<CountryResponse>>($"localization/countries");

        return response;
    }

    /// <summary>
    /// With no id every translation type is fetched from "localization/translations"; with an id
    /// the path becomes "localization/translations/{id}", e.g. id 3 gives
    /// "localization/translations/3".
    /// </summary>
    public async Task<ListResponse<TranslationTypeResponse>> FetchTranslationTypes(int? id = null)
    {
        var response = await Get<ListResponse<TranslationTypeResponse>>($"localization/translations"+(id is null ? string.Empty : $"/{id}"));

        return response;
    }

    public async Task<ListResponse<FuelTypeResponse>> FetchFuelTypes()
    {
        // The language id is read at call time, so the returned names follow the currently
        // configured language.
        var response = await Get<ListResponse<FuelTypeResponse>>($"refuelinglocations/fuels?language={CoreConfigAttribute.GetLanguageId()}");

        return response;
    }

    public async Task<ListResponse<OutageTypeResponse>> FetchOutageTypes()
    {
        // Unlike the other lookups this one goes through AuthGet, so the request carries the
        // user's token.
        var response = await AuthGet<ListResponse<OutageTypeResponse>>($"refuelinglocations/outage/types");

        return response;
    }

    public async Task<ListResponse<VehicleTypeResponse>> FetchVehicleTypes()
    {
        var response = await Get<ListResponse<VehicleTypeResponse>>($"refuelinglocations/vehicleTypes?language={CoreConfigAttribute.GetLanguageId()}");

        return response;
    }

    public async Task<ListResponse<FilterDataResponse>> FetchPaymentMethodes()
    {
        var response = await Get<ListResponse<FilterDataResponse>>($"refuelinglocations/paymentMethods?language={CoreConfigAttribute.GetLanguageId()}");

        return response;
    }
}
