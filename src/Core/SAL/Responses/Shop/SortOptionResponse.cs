/*
 * Sort options as a string dictionary that also carries source and success.
 */
using Freed.Core.ApiBase.BL.Contracts;

namespace TorbeZo.Core.SAL.Responses.Shop;

public class SortOptionResponse : Dictionary<string, string>, IResponse
{
	public FetchSource Source { get; set; }

	public bool Success { get; set; }
}
