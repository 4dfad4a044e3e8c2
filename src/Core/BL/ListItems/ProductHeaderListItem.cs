/*
 * Product header model with the cost in points, labels and up to five image tiles that share one
 * click command. Clicking a tile makes it the selected image and updates every tile's selected
 * flag.
 */
using TorbeZo.Core.BL.Helpers;
using Freed.Core.Common;
using Freed.Core.Commands;
using Freed.Core.BL.List;
using TorbeZo.Core.Commands;
using TorbeZo.Core.ViewModels.Contracts;
using System.Linq;

namespace TorbeZo.Core.BL.ListItems;

internal class ProductHeaderListItem : BaseListItem
{
    public string[] Labels { get; }

    public bool ShowLabels => Labels.Length > 0;

    public string DisplayCostInPoints { get; }

    private ProductImageHelper _selectedImage { get; set; }

    public ProductImageHelper SelectedImage
    {
        get => _selectedImage;
        set
        {
            _selectedImage = value;
            RaisePropertyChanged(nameof(SelectedImage));
        }
    }

    public ProductImageHelper[] Images { get; }

    /// <summary>
    /// The image strip is shown only for two or more images.
    /// </summary>
    public bool ShowImages => Images.Length > 1;

    public ProductHeaderListItem(string[] imageUrls, string displayCostInPoints, string[] labels)
    {
        ClickCommand = new Command(GetType().FullName + "_ImageClick", OnImageClick);

        // Only the first five URLs are used, and the first is marked selected. imageUrls must hold
        // at least one URL, because First below throws on an empty array.
        Images = imageUrls.Take(5).Select((i, index) => new ProductImageHelper(i, index == 0, ClickCommand)).ToArray();
        DisplayCostInPoints = displayCostInPoints;

        Labels = labels ?? [ ];
        // Set through the field, so no change notification is raised during construction.
        _selectedImage = Images.First();
    }

    public FreedCommand ClickCommand { get; }

    private void OnImageClick(object obj)
    {
        if (obj is not ProductImageHelper imageHelper)
            return;

        SelectedImage = imageHelper;

        // Only the clicked tile is left selected.
        foreach (var image in Images)
            image.Selected = image == imageHelper;
    }
}
