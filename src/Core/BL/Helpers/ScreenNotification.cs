/*
 * List item for a screen message with a title and body, an optional image and an optional loader
 * command; Id is always empty. The command constructor chains to the text-and-image constructor
 * and then sets the command.
 */
using TorbeZo.Core.Commands;
using Freed.Core.BL.Contracts;
using Freed.Core.UI;

namespace TorbeZo.Core.BL.Helpers
{
    public class ScreenNotification : IListItem
    {
        public string Id => string.Empty;

        public string Title { get; }

        public string Body { get; }

        public FreedImage Image { get; }

        public LoaderCommand Command { get; }

        public bool HasImage => Image is not null;

        public bool HasCommand => Command is not null;

        public ScreenNotification(string noDataTitle, string noDataBody, FreedImage icon = null)
        {
            Title = noDataTitle;
            Body = noDataBody;
            Image = icon;
        }

        public ScreenNotification(string title, string body, LoaderCommand command = null, FreedImage image = null)
            : this(title, body, image)
        {
            Command = command;
        }
    }
}
