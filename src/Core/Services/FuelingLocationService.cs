/*
 * Fetches fueling locations and favourite locations from a locations API as paged collections,
 * keeps the filter metadata from the latest location page, and derives map icon URLs from that
 * metadata. The public fetch methods pass an API method as a delegate to private helpers. These
 * helpers turn each returned segment into a PaginationResponse, and the paged collection calls the
 * same helper again for later pages. FilterDataResponses and the cached nearest station are shared
 * state: each successful location page overwrites the metadata, and a logout event clears both.
 * The nearest-station lookup runs under a semaphore and pushes its result to open view models,
 * while the favourite and check-in actions call the API and then notify screens or show dialogs.
 */
using Freed.Core;
using Freed.Core.BL;
using Freed.Core.Commands;
using Freed.Core.Extensions;
using Freed.Core.Modules;
using Freed.Core.Services;
using MvvmCross;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses.CMS;
using TorbeZo.Core.SAL.Responses.Collections;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.Services.Auth;
using TorbeZo.Core.ViewModels.Contracts;
using TorbeZo.Core.ViewModels.Locations;
using Freed.Core.BL.Contracts;
using Freed.Core.Common;
using Freed.Core.RestApi.BL.Exceptions;

namespace TorbeZo.Core.Services;

internal class FuelingLocationService
{
    /// <summary>
    /// Last nearest station found by FetchClosesLocation; it is replaced only when a lookup returns
    /// a station, and it is cleared on logout.
    /// </summary>
    private LocationResponse _closesLocation;

    private ILocationsApi LocationApi { get; }

    /// <summary>
    /// Replaced after every successful location page, including later pages and the nearest-station
    /// lookup, so it holds the metadata of the most recent response rather than the first.
    /// </summary>
    public FilterDataResponse[] FilterDataResponses { get; set; } = [];

    /// <summary>
    /// With a count of one this acts as a mutex, so nearest-station lookups run one at a time and
    /// read and write the cache in turn.
    /// </summary>
    private SemaphoreSlim ClosesLocationLock { get; } = new(1, 1);

    public FuelingLocationService(ILocationsApi locationApi)
    {
        LocationApi = locationApi;

        // Subscribes to a static logout event so that the cached metadata and station do not
        // outlive the user's session.
        TokenHolder.OnLogoutEvent += OnLogout;
    }

    public void OnLogout(object sender, EventArgs e)
    {
        FilterDataResponses = [];
        _closesLocation = null;
    }

    public async Task<PagedObservableCollection<IListItem>> FetchLocations(FilterRequest filterRequest)
    {
        // Passing the API method as a delegate lets FetchLocations, its later pages and the
        // nearest-station lookup share one conversion and one place that stores filter metadata.
        IPaginationResponse response = await DoFetchLocations(LocationApi.FetchLocations, filterRequest);
        if (response == null)
        {
            return null;
        }

        // The response already fetched is handed over together with a loader that the collection
        // can call with a page number.
        return new PagedObservableCollection<IListItem>(response, async (int page) =>
        {
            // Each further page clones the original request with the requested page number, so the
            // filter passed in is never mutated by paging.
            return await DoFetchLocations(LocationApi.FetchLocations, filterRequest.Clone(page));
        });
    }

    private async Task<IPaginationResponse> DoFetchLocations(
        Func<FilterRequest, Task<LocationCollectionSegment>> apiFunc, FilterRequest filterRequest)
    {
        // ContinueWith runs even when the API task faults, so an exception here is turned into a
        // null result instead of reaching the caller.
        return await apiFunc(filterRequest)
            .ContinueWith(task =>
            {
                // A failure or a null segment becomes null, and the public fetch methods then return
                // null instead of an empty collection.
                if (!task.IsCompletedSuccessfully || task.Result == null)
                {
                    return null;
                }

                LocationCollectionSegment paginationResult = task.Result;
                FilterDataResponses = paginationResult.FilterData ?? [];

                // ResultsPerPage and CurrentPage come from the request, not the response; for
                // example, a request with PageSize 20 and PageNumber 3 and a segment with
                // TotalPages 5 reports page 3 of 5 at 20 per page, however many items came back.
                return new PaginationResponse
                {
                    ResultsPerPage = filterRequest.PageSize,
                    TotalPages = paginationResult.TotalPages,
                    CurrentPage = filterRequest.PageNumber,
                    Items = paginationResult.Items ?? []
                };
            });
    }

    public async Task<PagedObservableCollection<LocationResponse>> FetchFavoriteLocations(int pageNumber, int pageSize)
    {
        IPaginationResponse response = await DoFetchFavoriteLocations(LocationApi.FetchFavoriteLocations, pageNumber, pageSize);
        if (response == null)
        {
            return null;
        }

        // Unlike FetchLocations, later pages reuse only the original page size with the new page
        // number, because no filter is involved.
        return new PagedObservableCollection<LocationResponse>(response, async (int page) =>
        {
            return await DoFetchFavoriteLocations(LocationApi.FetchFavoriteLocations, page, pageSize);
        });
    }

    /// <summary>
    /// Static because it never touches FilterDataResponses, so favourite pages leave the filter
    /// metadata as it was.
    /// </summary>
    private static async Task<IPaginationResponse> DoFetchFavoriteLocations(
        Func<int, int, Task<FavoriteCollectionSegment>> apiFunc, int pageNumber, int pageSize)
    {
        return await apiFunc(pageNumber, pageSize)
            .ContinueWith(task =>
            {
                if (!task.IsCompletedSuccessfully || task.Result == null)
                {
                    return null;
                }

                FavoriteCollectionSegment paginationResult = task.Result;
                // Each favourite item wraps a location and only the wrapped locations are kept; a
                // null Items gives an empty sequence.
                IEnumerable<LocationResponse> items = paginationResult.Items?.Select(i => i.Location) ?? [];

                // Set IsFavorite to true for all items since they're from the favorites API
                foreach (LocationResponse location in items)
                {
                    location.IsFavorite = true;
                }

                return new PaginationResponse
                {
                    ResultsPerPage = pageSize,
                    TotalPages = paginationResult.TotalPages,
                    CurrentPage = pageNumber,
                    Items = items
                };
            });
    }

    public FilterDataResponse[] GetFuelFilterDataResponses()
    {
        // The key is matched without regard to case, so "Fuel" and "FUEL" both match; with no
        // metadata the result is an empty array.
        return FilterDataResponses.Where(i => string.Equals(i.Key, "fuel", StringComparison.InvariantCultureIgnoreCase)).ToArray();
    }

    public string GetUrlFromLocationStatus(LocationStatusType status)
    {
        // Without metadata no key can match, so null is returned before the map view model is
        // resolved.
        if (FilterDataResponses == null || FilterDataResponses.Length == 0)
        {
            return null;
        }

        // The fuel selected on the map screen's filter; a missing view model, filter or fuel gives
        // null.
        FuelTypeResponse selectedFuel = Mvx.IoCProvider.Resolve<IFreedNavigationService>().GetViewModel<MapViewModel>()?.Filter?.Fuel;
        // A fuel-specific icon takes priority over the status icon, but only when the fuel id is
        // non-empty and the matching entry has a non-empty IconUrl.
        if (selectedFuel is { Id: not null and not "" })
        {
            FilterDataResponse match = FilterDataResponses.FirstOrDefault(i =>
                string.Equals(i.Key, "fuel", StringComparison.InvariantCultureIgnoreCase) && i.Type == selectedFuel.Id);
            if (match is { IconUrl: not null and not "" })
            {
                return match.IconUrl;
            }
        }

        // None maps to the key "all" and any other status to its enum name in lower case; keys are
        // lower-cased before comparing, a null key never matches, and no match gives null.
        string stateString = status == LocationStatusType.None ? "all" : status.ToString().ToLowerInvariant();
        return FilterDataResponses.FirstOrDefault(f => f.Key?.ToLowerInvariant() == stateString)?.IconUrl;
    }

    public async Task<LocationResponse> FetchClosesLocation(bool allowCachedLocation = false, FilterRequest filterRequest = null)
    {
        try
        {
            // The lock is taken before the cache check, so a caller that allows the cache waits
            // for a lookup already running and then receives its result.
            await ClosesLocationLock.WaitAsync();

            // The cache is used only when the caller opts in; by default every call queries the
            // API.
            if (allowCachedLocation && _closesLocation != null)
            {
                return _closesLocation;
            }

            // Without location permission the lookup ends with null before any position is
            // requested.
            if (!Mvx.IoCProvider.Resolve<PermissionService>().HasPermission(PermissionType.Location))
            {
                return null;
            }

            Location geoLocation = await Mvx.IoCProvider.Resolve<GeolocationService>().GetLastLocation(true);
            if (geoLocation == null)
            {
                return null;
            }

            // The caller's filter is cloned so the overrides below do not change it; if no filter
            // is given, a map filter is created instead.
            FilterRequest filter = filterRequest?.Clone(1) ?? await FilterRequest.CreateMapFilter(true);
            if (filter == null)
            {
                return null;
            }

            filter.PageNumber = 1;
            filter.PageSize = 1;
            filter.Latitude = geoLocation.Lat;
            filter.Longitude = geoLocation.Lon;

            // Page size and number are forced to 1, so the first item is taken to be the nearest
            // station; the filter is assumed to sort by the coordinates set above. A failed call,
            // a null segment or an empty page gives null and leaves the cached station unchanged.
            LocationResponse result = await DoFetchLocations(LocationApi.FetchLocations, filter)
                .ContinueWith(task => !task.IsCompletedSuccessfully ? null : (task.Result?.Items.Cast<LocationResponse>().FirstOrDefault()));

            if (result != null)
            {
                _closesLocation = result;
                // ToArray takes a snapshot of the open view models before each one is notified of
                // the new station.
                foreach (IClosesLocationViewModel appViewModel in Mvx.IoCProvider.Resolve<IFreedNavigationService>().GetViewModels<IClosesLocationViewModel>().ToArray())
                {
                    appViewModel.ClosesLocationUpdated(_closesLocation);
                }
            }

            return result;
        }
        finally
        {
            ClosesLocationLock.Release();
        }
    }

    /// <summary>
    /// Makes the station a favourite or not; a logged-out user is sent to log in. Every screen
    /// showing favourites hears of the change.
    /// </summary>
    public async Task SetFavorite(LocationResponse location, bool isFavorite)
    {
        if (!Mvx.IoCProvider.Resolve<Contracts.ITokenHolder>().IsLoggedIn)
        {
            BL.Helpers.NotLoggedInHelper.Instance.C_Login.Execute();
            return;
        }

        // The API reports whether the change took effect; false leaves the local flag and all
        // screens unchanged.
        var changed = isFavorite ? await LocationApi.AddFavoriteLocation(location.LocationId) : await LocationApi.RemoveFavoriteLocation(location.LocationId);
        if (!changed)
            return;

        location.IsFavorite = isFavorite;
        var navigation = Mvx.IoCProvider.Resolve<IFreedNavigationService>();
        // Screens that track single items receive the id and the new state, while favourite
        // screens are only told that something changed.
        foreach (var viewModel in navigation.GetViewModels<IFavoriteUpdatableViewModel>())
            viewModel.UpdateFavorite(location.LocationId, isFavorite);
        foreach (var viewModel in navigation.GetViewModels<IFavoriteLocationViewModel>())
            viewModel.FavoriteUpdated();
    }

    public async Task CheckIn(LocationResponse location)
    {
        // ContinueWith turns a faulted call into false after logging it, so failures end the
        // method without the success dialog.
        if (!await LocationApi.CheckIn(location.LocationId).ContinueWith(task =>
            {
                // The attempt is logged with its outcome before any error handling, so both
                // successes and failures are recorded.
                FirebaseService.LogCheckIn(location, !task.IsFaulted);

                if (task.IsFaulted)
                {
                    // REST errors go to the shared handler, and any other failure shows a generic
                    // check-in-failed dialog.
                    if (task.Exception?.GetException() is RestException freedError)
                    {
                        Common.Utils.HandleException(freedError);
                    }
                    else
                    {
                        DependencyResolver.Resolve<IDialogService>().RaiseDialog("Common_CheckInFailed_Title".Translate(), "Common_CheckInFailed_Body".Translate(), new DialogCancelCommand());
                    }

                    return false;
                }

                // A call that did not fault passes on the API's own result; false also skips the
                // success dialog and the points refresh.
                return task.Result;
            }))
        {
            return;
        }

        // After a successful check-in, the success dialog is raised first and then points are
        // fetched again with the flag set to true.
        DependencyResolver.Resolve<IDialogService>()
            .RaiseDialog("Common_CheckInSuccess_Title".Translate(), "Common_CheckInSuccess_Body".Translate(), new DialogCancelCommand());
        await Mvx.IoCProvider.Resolve<PointsHelper>().FetchPoints(true);
    }
}
