/*
 * List item showing a title and a body, both set once at creation.
 */
using Freed.Core.BL.List;

namespace TorbeZo.Core.BL.ListItems
{
    internal class TextListItem : BaseListItem
    {
        public string Body { get; }

        public TextListItem(string title, string body)
        {
            Title = title;
            Body = body;
        }
    }
}
