/*
 * Title list item whose overridable Title is set by the constructor, plus a SubTitleListItem
 * subtype that adds no members.
 */
using Freed.Core.BL.List;

namespace TorbeZo.Core.BL.ListItems
{
    internal partial class TitleListItem : BaseListItem
    {
        public TitleListItem(string title) => Title = title;

        public override string Title { get; set; }
    }

    internal class SubTitleListItem : TitleListItem
    {
        public SubTitleListItem(string title)
            : base(title)
        {
        }
    }
}
