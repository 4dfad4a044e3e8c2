/*
 * Three sort keys; Date is 0, so an unset SortingType reads as Date.
 */
namespace TorbeZo.Core.Common;

public enum SortingType
{
    Date,
    Description,
    Points
}
