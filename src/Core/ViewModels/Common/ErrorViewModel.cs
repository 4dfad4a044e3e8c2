/*
 * Lists the error helper's image, title and body between fixed spacings. The navigation bar is
 * hidden and going back is blocked, so nothing on this screen lets the user leave it.
 */
using System.Collections.Generic;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Common;

namespace TorbeZo.Core.ViewModels.Common
{
    /// <summary>
    /// Full-screen blocking notice, such as no internet; it is closed from outside when the cause
    /// is gone.
    /// </summary>
    public class ErrorViewModel(ErrorHelper errorHelper) : AppViewModel
    {
        /*
            Properties
        */

        public override NavigationBarType NavigationBarType => NavigationBarType.Hidden;

        public override bool CanGoBack => false;

        private ErrorHelper ErrorHelper { get; } = errorHelper;

        public override IEnumerable<IListItem> CreateSections()
        {
            yield return new EmptySpaceListItem(EmptySpaceSize.Size64);

            // Without an image the image row is left out, but the spacing around it stays.
            if (ErrorHelper.Image is not null)
                yield return new ImageListItem(ErrorHelper.Image);

            yield return new EmptySpaceListItem(EmptySpaceSize.Size24);
            yield return new TitleListItem(ErrorHelper.Title);
            yield return new EmptySpaceListItem(EmptySpaceSize.Size10);
            yield return new InfoListItem(ErrorHelper.Body);
        }
    }
}
