/*
 * Asynchronous lookups for reference lists, each result wrapped in a ListResponse. Only
 * FetchTranslationTypes takes an argument, an optional nullable int id that defaults to null, so
 * callers can leave it out.
 */
using System.Threading.Tasks;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.CMS;
using TorbeZo.Core.SAL.Responses.Locations;

namespace TorbeZo.Core.SAL.Contracts;

interface ICmsApi
{
    Task<ListResponse<LanguageResponse>> FetchLanguages();
    Task<ListResponse<TranslationTypeResponse>> FetchTranslationTypes(int? id = null);
    Task<ListResponse<CountryResponse>> FetchCountries();
    Task<ListResponse<VehicleTypeResponse>> FetchVehicleTypes();
    Task<ListResponse<FuelTypeResponse>> FetchFuelTypes();
    Task<ListResponse<OutageTypeResponse>> FetchOutageTypes();
    Task<ListResponse<FilterDataResponse>> FetchPaymentMethodes();
}
