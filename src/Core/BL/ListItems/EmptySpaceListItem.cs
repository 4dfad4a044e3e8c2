/*
 * A list item that only carries a height, used to leave blank space in a list.
 */
using Freed.Core.BL.List;
using Freed.Core.Common;
using TorbeZo.Core.Common;

namespace TorbeZo.Core.BL.ListItems
{
    internal class EmptySpaceListItem : BaseListItem
    {
        public EmptySpaceListItem(EmptySpaceSize size = EmptySpaceSize.Size16)
        {
            // The enum value's underlying number becomes the height.
            Height = (int)size;
        }

        public EmptySpaceListItem(int height)
        {
            Height = height;
        }
        public int Height { get; }
    }
}
