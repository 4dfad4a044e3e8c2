using System.Linq;
using System.Threading.Tasks;
using Freed.Core.Attributes;
using Freed.Core.ViewModels.Contracts;
using MvvmCross.ViewModels;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Common;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Core.ViewModels.Shop
{
    /// <summary>
    /// The shop tab: a tab with all products, then one per category.
    /// </summary>
    [MainTabViewModel(3, "MainTabGroupName", TabIconName = "IconTab3", TabSelectedIconName = "IconTab3Selected")]
    internal class OverviewViewModel(PointsService pointsService, PointsHelper pointsHelper) : AppViewModel, ITabViewModel
    {
        private bool _hasLoadedTabs;

        /*
            Properties
        */

        private PointsService PointsService { get; } = pointsService;

        public PointsHelper PointsHelper { get; } = pointsHelper;

        public string GroupName => "ShopTabGroupName";

        public IMvxViewModel SelectedTab { get; set; }

        public void OnTabSwitched(TabViewModelAttribute selectedTabAttribute)
        {
        }

        /*
            Methods
        */

        /// <summary>
        /// The tabs are opened once, when this tab is the active one in the main screen.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            if (_hasLoadedTabs || !this.TabIsActive<MainViewModel>())
                return;

            _hasLoadedTabs = true;
            var categories = await PointsService.FetchProductCategories();
            await NavigationService.Navigate<AllListViewModel>();
            foreach (var category in categories ?? [])
                await NavigationService.Navigate(new ListViewModel(category));
        }
    }
}
