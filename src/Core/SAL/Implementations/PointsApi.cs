/*
 * Reads the user's points balance, the points shop's products, categories and sort options, and
 * the transaction history, and places orders. Every call goes through AuthGet or AuthPost.
 */
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.SAL.Responses.Shop;
using Freed.Core.RestApi.BL.Exceptions;
using Freed.Core.RestApi.SAL.Requests;
using Freed.Core.RestApi.SAL.Responses;
using Freed.Core.ApiBase.BL;
using TorbeZo.Core.SAL.Responses.Collections;
using System.Diagnostics;
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Contracts;

namespace TorbeZo.Core.SAL.Implementations;

class PointsApi : BaseApi, IPointsApi
{
    [DebuggerStepThrough]
    public PointsApi(ITokenHolder tokenHolder, EnvironmentService environmentService) : base(tokenHolder, environmentService)
    {
    }

    /// <summary>
    /// Unlike PlaceOrder, the fetch methods catch no failures; whatever AuthGet's task ends with
    /// reaches the caller.
    /// </summary>
    public async Task<SimpleResponse<int>> FetchPoints()
    {
        return await AuthGet<SimpleResponse<int>>("points");
    }

    public async Task<ProductResponse> FetchProduct(int id)
    {
        return await AuthGet<ProductResponse>($"points/products/{id}");
    }

    public async Task<ListResponse<ProductCategoryResponse>> FetchProductCategories()
    {
        return await AuthGet<ListResponse<ProductCategoryResponse>>("points/products/categories");
    }

    public async Task<ListResponse<ProductResponse>> FetchProducts(int? categoryId, string sortingKey)
    {
        // The sort parameter starts with "&" only when a category has already opened the query
        // with "?".
        string? sortQuery = String.IsNullOrEmpty(sortingKey) ? null : (categoryId.HasValue ? "&" : "?") + $"sortBy={sortingKey}";
        // Concatenating two nulls gives an empty string. Category 4 with key "price" gives
        // ?categories=4&sortBy=price, the key alone gives ?sortBy=price, and neither gives plain
        // points/products.
        string? query = (categoryId.HasValue ? $"?categories={categoryId.Value}" : null) + sortQuery;
        return await AuthGet<ListResponse<ProductResponse>>($"points/products{query}");
    }

    public async Task<SortOptionResponse> FetchSortOptions()
    {
        return await AuthGet<SortOptionResponse>("points/products/sortOptions");
    }

    public async Task<TransactionCollectionSegment> FetchTransactions(int pageNumber, int pageSize, SortingType sortingType, SortingDirection sortingDirection)
    {
        // Enum names are lowercased with the invariant culture for orderBy and SortDirection.
        return await AuthGet<TransactionCollectionSegment>($"transactions?pageNumber={pageNumber}&pageSize={pageSize}&orderBy={sortingType.ToString().ToLowerInvariant()}&SortDirection={sortingDirection.ToString().ToLowerInvariant()}");
    }

    /// <summary>
    /// The amount parameter is appended only when given; only a faulted or cancelled request
    /// counts as failure.
    /// </summary>
    public async Task<bool> PlaceOrder(int id, int? amountOfPoints) => await AuthPost<BaseResponse>($"points/products/order/{id}" + (amountOfPoints is null ? null : $"?amountOfPoints={amountOfPoints}")).ContinueWith(task => task.IsCompletedSuccessfully);
}
