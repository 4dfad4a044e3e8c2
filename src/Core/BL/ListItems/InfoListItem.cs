/*
 * A list item that holds only a title text.
 */
using Freed.Core.BL.List;
using Freed.Core.Common;
using TorbeZo.Core.UI;

namespace TorbeZo.Core.BL.ListItems
{
    internal class InfoListItem : BaseListItem
    {
        public InfoListItem(string title)
        {
            Title = title;
        }
    }
}
