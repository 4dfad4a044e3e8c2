/*
 * A list item that adds nothing to its base; only its own type sets it apart from other items.
 */
using Freed.Core.BL.List;
using TorbeZo.Core.UI;

namespace TorbeZo.Core.BL.ListItems
{
    internal class BorderListItem : BaseListItem
    {
        public BorderListItem()
        {
        }
    }
}
