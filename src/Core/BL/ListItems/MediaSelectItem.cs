/*
 * List items for a media picker owned by a MediaSelectListItem: one entry per selected media, with
 * its bytes and a delete command, and one entry that adds media. Both commands only forward to the
 * owning list item, which does the removing and adding.
 */
using System;
using Freed.Core.BL.List;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.UI;

namespace TorbeZo.Core.BL.ListItems
{
    internal class MediaSelectItem : BaseListItem
    {
        public MediaSelectListItem ListItem { get; }

        byte[] _bytes;
        public byte[] Bytes
        {
            get => _bytes;
            set
            {
                _bytes = value;
                // Notifies bindings, so views update when the bytes are set after the item is
                // created.
                RaisePropertyChanged(nameof(Bytes));
            }
        }

        public Freed.Core.Commands.FreedCommand DeleteCommand { get; }

        public MediaSelectItem(MediaSelectListItem listItem)
        {
            ListItem = listItem;
            // The tracking key is the full type name plus "_Delete", and the command shows the
            // close icon.
            DeleteCommand = new Command(GetType().FullName + "_Delete", DoDelete) { Icon = Images.IconClose };
        }

        private void DoDelete(object obj)
        {
            ListItem.RemoveItem(this);
        }
    }

    internal class MediaSelectAddListItem : BaseListItem
    {
        public MediaSelectListItem ListItem { get; }

        public Freed.Core.Commands.FreedCommand AddCommand { get; }

        public MediaSelectAddListItem(MediaSelectListItem listItem)
        {
            ListItem = listItem;
            // The tracking key is the full type name plus "_Add", and the command is shown as an
            // icon-only button.
            AddCommand = new Command(GetType().FullName + "_Add", DoAdd) { Icon = Images.IconAdd, Type = ButtonType.Icon };
        }

        private void DoAdd(object obj)
        {
            ListItem.AddItem();
        }
    }
}
