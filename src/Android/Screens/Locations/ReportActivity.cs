/*
 * Shows the report screen as a list-based form, pairing each of its eight item types with the row
 * view that draws it: spacing, info text, select, checkbox, multiline text, media selection,
 * location and subtitle rows.
 */
using Android.App;
using Android.Content.PM;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.ViewModels.Locations;
using Freed.Core.BL.Sections;

namespace TorbeZo.Android.Screens.Locations;

/// <summary>
/// The activity handles these configuration changes itself rather than being recreated, and it
/// stays in portrait.
/// </summary>
[Activity(Theme = "@style/AppTheme", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.UiMode | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden, ScreenOrientation = ScreenOrientation.Portrait)]
internal class ReportActivity : BaseListActivity<ReportViewModel>
{
    protected override void AddSelectors()
    {
        // If the base class has no list yet, no selectors are registered.
        if (List == null)
            return;

        List.AddSelector(typeof(EmptySpaceListView), typeof(EmptySpaceListItem));
        List.AddSelector(typeof(InfoListView), typeof(InfoListItem));
        List.AddSelector(typeof(SelectSectionView), typeof(OGSelectSectionItem));
        List.AddSelector(typeof(CheckboxSectionView), typeof(CheckboxSectionItem));
        List.AddSelector(typeof(MultilineSectionView), typeof(MultiLineSectionItem));
        List.AddSelector(typeof(MediaSelectListView), typeof(MediaSelectListItem));
        List.AddSelector(typeof(LocationListView), typeof(LocationSectionItem));
        List.AddSelector(typeof(SubTitleListView), typeof(SubTitleListItem));
    }

}
