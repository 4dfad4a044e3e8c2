/*
 * A list item showing an image given either as a URL or as a FreedImage. Each constructor sets
 * only one of the two and leaves the other null.
 */
using Freed.Core.BL.List;
using Freed.Core.UI;

namespace TorbeZo.Core.BL.ListItems
{
    internal class ImageListItem : BaseListItem
    {
        private string _imageUrl;
        public string ImageUrl
        {
            get => _imageUrl;
            set
            {
                // Only URL changes notify bindings; setting Image raises no notification.
                _imageUrl = value;
                RaisePropertyChanged(nameof(ImageUrl));
            }
        }

        public FreedImage Image { get; set; }

        public ImageListItem(string imageUrl)
        {
            ImageUrl = imageUrl;
        }

        public ImageListItem(FreedImage image)
        {
            Image = image;
        }
    }
}
