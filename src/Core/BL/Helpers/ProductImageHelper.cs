/*
 * Product image list item that carries a selection flag and a click command, which the product
 * header gives to each of its images.
 */
using TorbeZo.Core.BL.ListItems;
using Freed.Core.Commands;

namespace TorbeZo.Core.BL.Helpers
{
    internal class ProductImageHelper : ImageListItem
    {
        public ProductImageHelper(string imageUrl, bool selected, FreedCommand clickCommand)
            : base(imageUrl)
        {
            Selected = selected;
            ClickCommand = clickCommand;
        }

        private bool _selected;

        public bool Selected
        {
            get => _selected;
            set
            {
                // PropertyChanged is raised only when the selection really changes.
                if (_selected == value)
                    return;

                _selected = value;
                RaisePropertyChanged(nameof(Selected));
            }
        }

        public FreedCommand ClickCommand { get; }
    }
}
