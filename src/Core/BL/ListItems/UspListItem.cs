/*
 * List item type that adds nothing to BaseListItem.
 */
using Freed.Core.BL.List;

namespace TorbeZo.Core.BL.ListItems
{
    public class UspListItem : BaseListItem;
}
