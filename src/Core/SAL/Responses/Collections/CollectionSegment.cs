/*
 * Base for paged results: total record and page counts, plus an abstract Items array that each
 * subclass maps to its own JSON key.
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace TorbeZo.Core.SAL.Responses.Collections
{
    internal abstract class CollectionSegment<T> : BaseResponse
    {
        [JsonProperty("totalRecordCount")]
        public int TotalRecordCount { get; set; }

        [JsonProperty("totalPages")]
        public int TotalPages { get; set; }

        public abstract T[] Items { get; set; }
    }
}
