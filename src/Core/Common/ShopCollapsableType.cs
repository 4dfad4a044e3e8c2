/*
 * Two collapsable section kinds; Description is 0, so it is the default.
 */
namespace TorbeZo.Core.Common;

public enum ShopCollapsableType
{
    Description,
    Terms
}
