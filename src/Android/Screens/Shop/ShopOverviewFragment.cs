/*
 * Builds the shop overview as a tab bar stacked above a pager in the fragment's content. When a
 * tab is picked, the tab bar calls back into this fragment. The fragment reads the tab view model
 * attribute from the tab's view model type and passes it to the view model. Bind then wires the
 * navigation bar's points helper.
 */
using System.Reflection;
using Android.Runtime;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Core.Attributes;
using Freed.Core.Common;
using Freed.Core.ViewModels;
using Freed.Core.ViewModels.Contracts;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components.NavigationBar;
using TorbeZo.Android.UI.Components.Tabs;
using TorbeZo.Core.ViewModels.Shop;

namespace TorbeZo.Android.Screens.Shop;

/// <summary>
/// The fragment creating tabs to the screens.
/// </summary>
[MvxTabLayoutPresentation]
[Register("ShopOverviewFragment")]
internal class ShopOverviewFragment : BaseMainTabFragment<OverviewViewModel>
{
	/// <summary>
	/// Creates the view.
	/// </summary>
	protected override void CreateView()
	{
		base.CreateView();
		
		// The tab bar fills the width and is only as tall as its content.
		var shopTabBar = ViewBuilder.CreateView<ShopTabBarLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
		shopTabBar.SetPaddingLeft(Dimensions.HalfPadding);
		
		// Clipping is turned off for children and padding, so tab content may draw past the tab
		// bar's bounds and its left padding.
		shopTabBar.SetClipChildren(false);
		shopTabBar.SetClipToPadding(false);
		shopTabBar.OnTabSelectedAction = OnTabSelected;
		// The tab bar and the pager get ids from fixed constants rather than generated ones.
		shopTabBar.Id = Constants.SHOP_TABS.Id();
		Content?.AddView(shopTabBar);

		var pager = ViewBuilder.CreateView<BaseViewPager>(Context, ViewBuilder.Match);
		pager.Id = Constants.SHOP_PAGER.Id();
		Content?.AddView(pager);
	}

	private void OnTabSelected(ShopTab tab)
	{
		var viewModel = tab.ViewModel;
		// A tab that has no view model is ignored.
		if (viewModel == null)
			return;
		
		// The attribute is read from the runtime type of the tab's view model, so a view model
		// type without the attribute switches nothing.
		var attribute = viewModel.GetType().GetCustomAttribute<TabViewModelAttribute>();
		if (attribute == null)
			return;
		
		// This assumes the view model is already set by the time a tab can be selected.
		ViewModel!.TabSwitched(attribute);
	}

	/// <summary>
	/// Overridden setting the bindings.
	/// </summary>
	protected override void Bind()
	{
		base.Bind();
		var bindingSet = CreateBindingSet();
		bindingSet.Bind(NavigationBar).For(x => x.PointsHelper).To(x => x.PointsHelper);
		bindingSet.Apply();
	}
}
