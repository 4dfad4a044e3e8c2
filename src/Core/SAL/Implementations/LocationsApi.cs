/*
 * Calls the refuelling-location endpoints for listing and filtering locations, favourites,
 * check-in and outage reports. Several methods turn the request task into a bool with
 * ContinueWith, and each has its own rule for what counts as success.
 */
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Inputs;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.Collections;
using Freed.Core.RestApi.BL.Exceptions;
using Freed.Core.RestApi.SAL.Requests;
using Freed.Core.ApiBase.BL;
using System.Diagnostics;
using Freed.Core.RestApi.SAL.Responses;
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Contracts;

namespace TorbeZo.Core.SAL.Implementations;

class LocationsApi : BaseApi, ILocationsApi
{
    [DebuggerStepThrough]
    public LocationsApi(ITokenHolder tokenHolder, EnvironmentService environmentService) : base(tokenHolder, environmentService)
    {
    }

    /// <summary>
    /// False on a faulted or cancelled request. Otherwise true unless the body reports Success as
    /// false, so a null body also counts as success.
    /// </summary>
    public async Task<bool> AddFavoriteLocation(int id) => await AuthPost<BaseResponse>($"refuelinglocations/favorites/{id}").ContinueWith(task => task.IsCompletedSuccessfully && task.Result?.Success is not false);

    public async Task<bool> CheckIn(int id) => await AuthPost<BaseResponse>($"refuelinglocations/checkin/{id}").ContinueWith(task =>
    {
        // Unlike the other bool methods, a failed check-in throws: the exception GetException maps
        // it to if there is one, else the AggregateException itself.
        if (task.IsFaulted)
        {
            throw GetException(task.Exception) ?? task.Exception;
        }

        return task.Result?.Success is not false;
    });

    public async Task<FavoriteCollectionSegment> FetchFavoriteLocations(int pageNumber, int pageSize)
    {
        return await AuthGet<FavoriteCollectionSegment>($"refuelinglocations/favorites?pageNumber={pageNumber}&pageSize={pageSize}");
    }

    public async Task<LocationCollectionSegment> FetchLocations(FilterRequest request)
    {
        // The login state is read once, so the query built from it and the choice between AuthGet
        // and Get always agree.
        bool loggedIn = TokenHolder.IsLoggedIn;
        string query = request.BuildQuery(loggedIn);
        Task<LocationCollectionSegment> response;

        if (loggedIn)
        {
            response = AuthGet<LocationCollectionSegment>($"refuelinglocations{query}");
        }
        else
        {
            response = Get<LocationCollectionSegment>($"refuelinglocations{query}");
        }

        return await response;
    }

    /// <summary>
    /// True only when GetException classifies the task's exception as NoContentException; any other
    /// outcome gives false.
    /// </summary>
    public async Task<bool> RemoveFavoriteLocation(int id) => await AuthDelete<BaseResponse>($"refuelinglocations/favorites/{id}").ContinueWith(t => GetException(t.Exception) is NoContentException);
    
    public async Task<bool> ReportOutage(OutageRequest request)
    {
        // Only a faulted or cancelled request counts as failure; the Success flag in the body is
        // not checked.
        return await AuthPost<BaseResponse>("refuelinglocations/outage/report", new JsonRequest<OutageRequest> { Request = request }).ContinueWith(task => task.IsCompletedSuccessfully);
    }
}
