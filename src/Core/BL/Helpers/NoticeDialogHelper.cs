/*
 * Dialog content model that turns an optional image, a title, a body and an optional button
 * command into an ordered list of sections. Both public constructors chain to the private one,
 * which sets the text and the command. Each then sets its image or image URL and only after that
 * builds Sections, because CreateSections reads the image.
 */
using TorbeZo.Core.BL.ListItems;
using Freed.Core;
using Freed.Core.Commands;
using Freed.Core.BL.Contracts;
using Freed.Core.BL.Sections;
using Freed.Core.BL.List;
using Freed.Core.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace TorbeZo.Core.BL.Helpers
{
    internal class NoticeDialogHelper : BaseListItem
    {
        public ObservableCollection<IListItem> Sections { get; set; }

        public FreedImage Image { get; }

        public string ImageUrl { get; }

        public string Body { get; }

        public FreedCommand Command { get; }

        public NoticeDialogHelper(FreedImage image, string title, string body, FreedCommand command = null)
            : this(title, body, command)
        {
            Image = image;

            // Built after Image is assigned, since CreateSections checks it.
            Sections = CreateSections().ToObservableCollection();
        }

        public NoticeDialogHelper(string imageUrl, string title, string body, FreedCommand command = null)
            : this(title, body, command)
        {
            ImageUrl = imageUrl;

            Sections = CreateSections().ToObservableCollection();
        }

        private NoticeDialogHelper(string title, string body, FreedCommand command)
        {
            Title = title;
            Body = body;
            Command = command;
        }

        /// <summary>
        /// Order: image URL and then FreedImage, each only if set; 20 spacing; title and body; 20
        /// spacing; a button if a command was given; 16 spacing. With no image and no command, the
        /// dialog has four sections.
        /// </summary>
        private IEnumerable<IListItem> CreateSections()
        {
            if (!string.IsNullOrWhiteSpace(ImageUrl))
                yield return new ImageListItem(ImageUrl);

            if (Image is not null)
                yield return new ImageListItem(Image);

            yield return new EmptySpaceListItem(EmptySpaceSize.Size20);
            yield return new TextListItem(Title, Body);
            yield return new EmptySpaceListItem(EmptySpaceSize.Size20);

            if (Command is not null)
                yield return new ButtonSectionItem { Command = Command };

            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
        }
    }
}
