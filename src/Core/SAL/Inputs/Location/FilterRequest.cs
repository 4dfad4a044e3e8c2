/*
 * Holds the location search filters and turns them into the query string for the location
 * endpoints. BuildQuery reads every filter and also writes default paging back to the object.
 * Clone copies the filter but shares the array and fuel references, Clear resets the filters but
 * keeps position and paging, and Equals compares only the filter criteria. CreateMapFilter
 * resolves services through the MvvmCross IoC container to seed a filter from the last location
 * and the user's fuel and vehicle type.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.SAL.Responses.CMS;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Auth;
using Freed.Core.BL.Contracts;

namespace TorbeZo.Core.SAL.Inputs.Location;

#nullable disable
internal class FilterRequest : IEntity
{
    public string[] CountryIso { get; set; } = [];

    public string SearchQuery { get; set; }

    public bool? SemiSupport { get; set; }

    public FuelTypeResponse Fuel { get; set; }

    public bool? Available { get; set; }

    public bool? NotAvailable { get; set; }

    public bool? Planned { get; set; }

    public double? Latitude { get; set; }

    public double? Longitude { get; set; }

    /// <summary>
    /// Default page size; BuildQuery also restores 15 when it finds 0.
    /// </summary>
    public int PageSize { get; set; } = 15;

    public int PageNumber { get; set; }


    /// <summary>
    /// The language always comes first, so every later part can start with an ampersand. A default
    /// filter with isLoggedIn false gives ?language=&lt;id&gt;&amp;pageNumber=1&amp;pageSize=15.
    /// </summary>
    public string BuildQuery(bool isLoggedIn)
    {
        var query = $"?language={CoreConfigAttribute.GetLanguageId()}";

        if (CountryIso != null && CountryIso.Length > 0)
        {
            // Each non-empty country adds its own countryIso parameter, so [A, empty, B] gives
            // &countryIso=A&countryIso=B. Country values are not escaped.
            foreach (var country in CountryIso)
            {
                if (!string.IsNullOrEmpty(country))
                {
                    query += $"&countryIso={country}";
                }
            }
        }

        if (!string.IsNullOrEmpty(SearchQuery))
        {
            query += $"&searchQuery={Uri.EscapeDataString(SearchQuery)}";
        }

        if (SemiSupport != null)
        {
            // A bool interpolates as True or False, so the parameter reads semiSupport=True.
            query += $"&semiSupport={SemiSupport}";
        }

        if (Fuel is { Id: not null } && !string.IsNullOrEmpty(Fuel.Id))
        {
            query += $"&fuels={Fuel.Id}";
        }

        if (Available != null)
        {
            query += $"&available={Available}";
        }

        if (NotAvailable != null)
        {
            query += $"&notAvailable={NotAvailable}";
        }

        if (Planned != null)
        {
            query += $"&planned={Planned}";
        }

        // Zero counts as unset, so a coordinate of exactly 0 is left out. The invariant culture
        // keeps a dot as the decimal separator, so 52.1 stays 52.1 under any locale.
        if (Latitude != null && Latitude != 0)
        {
            query += $"&latitude={Latitude.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
        }

        if (Longitude != null && Longitude != 0)
        {
            query += $"&longitude={Longitude.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)}";
        }

        // These defaults are written back to the object, so building the query also changes its
        // paging.
        if (PageSize == 0)
            PageSize = 15;

        if (PageNumber == 0)
            PageNumber = 1;

        query += $"&pageNumber={PageNumber}";
        query += $"&pageSize={PageSize}";

        if (isLoggedIn)
        {
            query += "&ShowFavorites=true";
        }

        return query;
    }

    /// <summary>
    /// Keeps the current page number.
    /// </summary>
    public FilterRequest Clone() => Clone(PageNumber);

    /// <summary>
    /// Shallow copy: the country array and the fuel object are shared with the original, so
    /// changing an element in one shows in the other.
    /// </summary>
    public FilterRequest Clone(int pageNumber) => new()
    {
        CountryIso = CountryIso,
        SearchQuery = SearchQuery,
        SemiSupport = SemiSupport,
        Fuel = Fuel,
        Available = Available,
        NotAvailable = NotAvailable,
        Planned = Planned,
        Latitude = Latitude,
        Longitude = Longitude,
        PageSize = PageSize,
        PageNumber = pageNumber
    };

    /// <summary>
    /// Latitude, longitude, page size and page number keep their values.
    /// </summary>
    public void Clear()
    {
        CountryIso = [];
        SearchQuery = null;
        SemiSupport = null;
        Fuel = null;
        Available = null;
        NotAvailable = null;
        Planned = null;
    }

    /// <summary>
    /// Returns null only when no location is known and the caller requires one. Otherwise the
    /// filter is built even without a location, leaving latitude and longitude null.
    /// </summary>
    public static async Task<FilterRequest> CreateMapFilter(bool needLocationPermission = false)
    {
        var locationService = Mvx.IoCProvider!.Resolve<GeolocationService>();
        // All four lookups start before any await, so they run concurrently.
        var locationTask = locationService.GetLastLocation(false);
        var meTask = Mvx.IoCProvider!.Resolve<LoginService>().FetchMe(false);
        var fuelTask = Mvx.IoCProvider!.Resolve<CmsService>().FetchFuelTypes();
        var vehiclesTask = Mvx.IoCProvider!.Resolve<CmsService>().FetchVehicleTypes();

        // WhenAll faults if any lookup fails; the awaits below only read the results of finished
        // tasks.
        await Task.WhenAll(locationTask, meTask, fuelTask, vehiclesTask);

        var location = await locationTask;
        var me = await meTask;
        var fuels = await fuelTask;
        var vehicles = await vehiclesTask;

        if (location == null && needLocationPermission)
            return null;

        // A page size of 10000 requests the matches in one large page. Item ids are parsed with
        // Convert.ToInt32, so a non-numeric id throws FormatException. With no user, the
        // comparisons against null never match, leaving Fuel null. SemiSupport is true only when
        // the user's vehicle type is a semi truck and null otherwise, so BuildQuery omits it
        // rather than sending False.
        return new FilterRequest()
        {
            PageNumber = 1,
            PageSize = 10000,
            Latitude = location?.Lat,
            Longitude = location?.Lon,
            Fuel = fuels.FirstOrDefault(i => Convert.ToInt32(i.Id) == me?.FuelTypeId),
            SemiSupport = vehicles.FirstOrDefault(i => Convert.ToInt32(i.Id) == me?.VehicleTypeId)?.IsSemiTruck != true ?
                null : true,
        };
    }

    /// <summary>
    /// Location and paging are ignored, so two filters that differ only in page or position are
    /// equal. Countries are compared as their concatenated text, which depends on their order, and
    /// fuels are compared by id.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is FilterRequest data)
        {
            return string.Join("", data.CountryIso) == string.Join("", CountryIso) &&
                   data.SearchQuery == SearchQuery &&
                   data.SemiSupport == SemiSupport &&
                   data.Fuel?.Id == Fuel?.Id &&
                   data.Available == Available &&
                   data.NotAvailable == NotAvailable &&
                   data.Planned == Planned;
        }

        return base.Equals(obj);
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}
