/*
 * Ascending or descending; Asc is 0, so default(SortingDirection) is Asc.
 */
namespace TorbeZo.Core.Common;

public enum SortingDirection
{
    Asc,
    Desc
}
