/*
 * Base shapes for API results, one object or a list, each carrying where it was fetched from and a
 * success flag.
 */
using Freed.Core.ApiBase.BL.Contracts;

namespace TorbeZo.Core.SAL.Responses;

internal class BaseResponse : IResponse, IEntity
{
	public FetchSource Source { get; set; }

	public bool Success { get; set; }
}

[SuppressMessage("ReSharper", "CollectionNeverUpdated.Global")]
[SuppressMessage("ReSharper", "UnusedType.Global")]
internal class ListResponse<TType> : List<TType>, IResponse
{
	public FetchSource Source { get; set; }

	public bool Success { get; set; }
}
