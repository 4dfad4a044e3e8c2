/*
 * Shows a dialog with an image, a title and a list of items. Tapping an item first closes the
 * dialog, then runs that item's action: a radio item's command or a sorting item's click callback.
 */
using Freed.Core;
using Freed.Core.Attributes;
using Freed.Core.BL.Contracts;
using Freed.Core.BL.Sections;
using Freed.Core.Extensions;
using Freed.Core.UI;
using TorbeZo.Core.BL.ListItems;

namespace TorbeZo.Core.ViewModels.Common {
    [Dialog]
    public class ActionDialogViewModel : AppViewModel {
        public FreedImage Image { get; }

        public ActionDialogViewModel(FreedImage image, string title, IListItem[] items) {
            Title = title;
            Sections = items.ToObservableCollection();

            Image = image;
        }

        public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.None;

        protected override async void DoItemTapped(object param) {
            // The close is awaited before the action runs, so the action always runs after the
            // dialog has gone.
            await NavigationService.Close();

            if (param is RadioSectionItem radioSectionItem) {
                radioSectionItem.Command?.Execute();
            }

            if (param is SortingListItem sortingListItem) {
                sortingListItem.OnClickAction?.Invoke(sortingListItem);
            }
        }
    }
}
