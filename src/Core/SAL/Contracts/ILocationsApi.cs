/*
 * Location calls: a FilterRequest yields a LocationCollectionSegment, favorites are fetched by
 * page number and page size, and check-in, outage reports and favorite changes each return a bool.
 */
using TorbeZo.Core.SAL.Inputs;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses.Collections;
using System.Threading.Tasks;

namespace TorbeZo.Core.SAL.Contracts;

interface ILocationsApi
{
    Task<LocationCollectionSegment> FetchLocations(FilterRequest request);
    Task<bool> CheckIn(int id);
    Task<bool> ReportOutage(OutageRequest request);
    Task<bool> AddFavoriteLocation(int id);
    Task<bool> RemoveFavoriteLocation(int id);
    Task<FavoriteCollectionSegment> FetchFavoriteLocations(int pageNumber, int pageSize);
}
