/*
 * Points and shop calls: categories and products arrive as ListResponse, the point balance as
 * SimpleResponse<int>, and transactions as a page ordered by a SortingType and a SortingDirection.
 */
using System.Threading.Tasks;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.Collections;
using TorbeZo.Core.SAL.Responses.Shop;
using Freed.Core.RestApi.SAL.Responses;

namespace TorbeZo.Core.SAL.Contracts;

interface IPointsApi
{
    Task<ListResponse<ProductCategoryResponse>> FetchProductCategories();
    /// <summary>
    /// categoryId is nullable, and sortingKey is a free string rather than the SortingType enum
    /// that FetchTransactions uses.
    /// </summary>
    Task<ListResponse<ProductResponse>> FetchProducts(int? categoryId, string sortingKey);
    Task<ProductResponse> FetchProduct(int id);
    Task<bool> PlaceOrder(int id, int? amountOfPoints);
    Task<SimpleResponse<int>> FetchPoints();
    Task<TransactionCollectionSegment> FetchTransactions(int pageNumber, int pageSize, SortingType sortingType, SortingDirection sortingDirection);
    Task<SortOptionResponse> FetchSortOptions();
}
