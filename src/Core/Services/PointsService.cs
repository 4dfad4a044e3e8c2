/*
 * Wraps the points API for the shop and the transaction history. Sort options are fetched once and
 * kept until logout clears them, while categories, products and transactions are fetched on every
 * call. Transactions come back as a paged collection that loads later pages through the same fetch
 * helper. A successful order refreshes the user's points through PointsHelper.
 */
using System;
using System.Threading.Tasks;
using Freed.Core.Common;
using MvvmCross;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.SAL.Responses.Collections;
using TorbeZo.Core.Services.Auth;

namespace TorbeZo.Core.Services;

class PointsService
{
    IPointsApi PointsApi { get; }
    PointsHelper PointsHelper { get; }

    public PointsService(IPointsApi pointsApi, PointsHelper pointsHelper)
    {
        PointsApi = pointsApi;
        PointsHelper = pointsHelper;

        // Static event; subscribing here lets a logout drop the cached sort options, so the next
        // fetch after logout goes back to the API.
        TokenHolder.OnLogoutEvent += OnLogout;
    }

    void OnLogout(object sender, EventArgs e)
    {
        SortOptions = null;
    }

    SAL.Responses.Shop.SortOptionResponse SortOptions { get; set; }

    /// <summary>
    /// The API is called only while SortOptions is null, that is on first use, after each logout,
    /// or after a null result; a fetch that throws assigns nothing and leaves the cache empty.
    /// </summary>
    public async Task<SAL.Responses.Shop.SortOptionResponse> FetchSortOptions() => SortOptions ??= await PointsApi.FetchSortOptions();

    public async Task<ListResponse<SAL.Responses.Shop.ProductCategoryResponse>?> FetchProductCategories()
        => await PointsApi.FetchProductCategories();

    public async Task<ListResponse<SAL.Responses.Shop.ProductResponse>> FetchProducts(int? categoryId, string sortingKey)
        => await PointsApi.FetchProducts(categoryId, sortingKey);

    public async Task<PagedObservableCollection<TransactionResponse>?> FetchTransactions(
        int pageNumber,
        int pageSize,
        SortingType sortingType,
        SortingDirection sortingDirection)
    {
        // Returns null when the first page fails, so callers can tell a failed load from an empty
        // list.
        IPaginationResponse? response = await DoFetchTransactions(PointsApi.FetchTransactions, pageNumber, pageSize, sortingType, sortingDirection);
        if (response == null)
        {
            return null;
        }

        // Later pages reuse the same page size and sorting; only the page number changes.
        return new PagedObservableCollection<TransactionResponse>(response,
            async page => await DoFetchTransactions(PointsApi.FetchTransactions, page, pageSize, sortingType, sortingDirection));
    }

    /// <summary>
    /// Turns an API segment into a PaginationResponse. For example, page 2, size 20 and a segment
    /// with TotalPages 5 give CurrentPage 2, ResultsPerPage 20 and TotalPages 5, and null Items
    /// become an empty array.
    /// </summary>
    static async Task<IPaginationResponse?> DoFetchTransactions(
        Func<int, int, SortingType, SortingDirection, Task<TransactionCollectionSegment?>> apiFunc,
        int pageNumber,
        int pageSize,
        SortingType sortingType,
        SortingDirection sortingDirection) =>
        await apiFunc.Invoke(pageNumber, pageSize, sortingType, sortingDirection)
            .ContinueWith(task =>
            {
                // Faults and cancellations are caught here, so Result is read only on a completed
                // task.
                if (!task.IsCompletedSuccessfully || task.Result == null)
                {
                    return null;
                }

                TransactionCollectionSegment collectionSegment = task.Result;
                return new PaginationResponse
                {
                    ResultsPerPage = pageSize,
                    TotalPages = collectionSegment.TotalPages,
                    CurrentPage = pageNumber,
                    Items = collectionSegment.Items ?? Array.Empty<TransactionResponse>()
                };
            });

    public async Task<bool> PlaceOrder(int productId, int? amountOfPoints)
    {
        // ContinueWith turns a faulted or cancelled call into false instead of throwing, so a
        // failure returns false.
        bool response = await PointsApi.PlaceOrder(productId, amountOfPoints).ContinueWith(task => task.IsCompletedSuccessfully && task.Result);

        if (response)
        {
            // The points balance is refreshed only after a confirmed order.
            await PointsHelper.FetchPoints(true);
        }

        return response;
    }
}
