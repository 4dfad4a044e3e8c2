/*
 * Registers which row view draws each item type in the shop detail list, then binds the navigation
 * bar's points helper to the view model. The selectors have to be in place before the list can
 * build rows, so they are added first. The binding follows the base bindings and goes live only
 * when the set is applied.
 */
using Android.App;
using Android.Content.PM;
using Freed.Android.UI;
using Freed.Core.BL.Sections;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI;
using TorbeZo.Android.UI.Components.NavigationBar;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.ViewModels.Shop;

namespace TorbeZo.Android.Screens.Shop;

/// <summary>
/// The shop detail activity.
/// </summary>
[Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.ScreenSize | ConfigChanges.UiMode)]
internal class DetailActivity : BaseListActivity<DetailViewModel>
{
	/// <summary>
	/// Adding the selectors.
	/// </summary>
	protected override void AddSelectors()
	{
		// Without a list there is nothing to register the selectors on, so the method does
		// nothing.
		if (List == null)
			return;
		
		// ReSharper disable once NullableWarningSuppressionIsUsed
		List!.AddSelector(typeof(EmptySpaceListView), typeof(EmptySpaceListItem));
		List.AddSelector(typeof(ProductHeaderListView), typeof(ProductHeaderListItem));
		
		List.AddSelector(typeof(BorderListView), typeof(BorderListItem));
		
		List.AddSelector(typeof(ProductButtonSectionView), typeof(ButtonSectionItem));

		List.AddSelector(typeof(ProductTitleListView), typeof(TitleListItem));
		List.AddSelector(typeof(ProductSubTitleListView), typeof(SubTitleListItem));
		List.AddSelector(typeof(ProductDescriptionListView), typeof(ProductDescriptionListItem));
		
		List.AddSelector(typeof(UspListView), typeof(UspListItem));
		
		List.AddSelector(typeof(AmountSectionView), typeof(AmountSectionItem));
		
		List.AddSelector(typeof(CollapseListView), typeof(CollapseListItem));
		// The last collapsible item has its own item type and view, apart from the ordinary
		// collapse rows above it.
		List.AddSelector(typeof(LastCollapseListView), typeof(LastCollapseListItem));
	}

	/// <summary>
	/// Overridden setting the bindings.
	/// </summary>
	public override void Bind()
	{
		// The base bindings are set up first, and this activity adds one more binding after them.
		base.Bind();
		var bindingSet = CreateBindingSet();
		bindingSet.Bind(NavigationBar).For(x => x.PointsHelper).To(x => x.PointsHelper);
		// None of the bindings in the set take effect until it is applied.
		bindingSet.Apply();
	}
}
