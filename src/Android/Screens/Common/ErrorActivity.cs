/*
 * Displays the error screen as a list built by BaseListActivity, registering which row view draws
 * each of its four item types: title, info text, image and empty space.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Core;
using TorbeZo.Core.BL;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.ViewModels.Common;
using TorbeZo.Android.UI.ViewHolders;

namespace TorbeZo.Android.Screens.Common;

/// <summary>
/// Listing these configuration changes makes Android deliver them to the running activity instead
/// of recreating it, and the screen stays fixed in portrait.
/// </summary>
[Activity(Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.UiMode | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden, ScreenOrientation = ScreenOrientation.Portrait)]
internal class ErrorActivity : BaseListActivity<ErrorViewModel>
{
    protected override void AddSelectors()
    {
        if (List == null)
            return;

        List.AddSelector(typeof(TitleListView), typeof(TitleListItem));
        List.AddSelector(typeof(InfoListView), typeof(InfoListItem));
        List.AddSelector(typeof(ImageListView), typeof(ImageListItem));
        List.AddSelector(typeof(EmptySpaceListView), typeof(EmptySpaceListItem));
    }
}
