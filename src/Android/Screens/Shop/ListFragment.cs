using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Core.ViewModels.Shop;

namespace TorbeZo.Android.Screens.Shop;

/// <summary>
/// The all list fragment
/// </summary>
[MvxTabLayoutPresentation]
[Register("AllListFragment")]
internal class AllListFragment : BaseShopListFragment<AllListViewModel>
{
}

/// <summary>
/// The shop list fragment
/// </summary>
[MvxTabLayoutPresentation]
[Register("ShopListFragment")]
internal class ShopListFragment : BaseShopListFragment<ListViewModel>
{
}
