/*
 * A plain, untyped page holder for IPaginationResponse: page counts, page size and the items as a
 * non-generic sequence.
 */
using Freed.Core.Common;
using System.Collections;

namespace TorbeZo.Core.SAL.Responses.Collections
{
    internal class PaginationResponse : IPaginationResponse
    {
        public int TotalPages { get; set; }
        public int CurrentPage { get; set; }
        public int ResultsPerPage { get; set; }
        public IEnumerable Items { get; set; }
    }
}
