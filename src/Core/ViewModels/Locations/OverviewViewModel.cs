/*
 * Hosts a map and a list as child tabs inside a main tab, creating them lazily the first time the
 * view appears while its parent tab is active. A ClosesLocation update may arrive before or after
 * that. If it comes before, it is stored and applied when the map is built. If it comes after, it
 * goes straight to the existing map, which is then brought forward and expanded.
 */
using System.Threading.Tasks;
using Freed.Core.Attributes;
using Freed.Core.ViewModels.Contracts;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.Common;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Core.ViewModels.Locations
{
    [MainTabViewModel(1, "MainTabGroupName", TabIconName = "IconTab1", TabSelectedIconName = "IconTab1Selected")]
    internal class OverviewViewModel : AppViewModel, ITabViewModel
    {
        public MapViewModel MapViewModel
        {
            get => _mapViewModel;
            set
            {
                _mapViewModel = value;
                RaisePropertyChanged(nameof(MapViewModel));
            }
        }

        private MapViewModel _mapViewModel;
        private ClosesLocationListItem ClosesLocationListItem { get; set; }
        private bool _hasLoadedTabs;

        /// <summary>
        /// Before the map exists, only the stored item is kept, and LoadTabs applies it later.
        /// </summary>
        public async void ClosesLocationUpdated(ClosesLocationListItem closesLocationListItem)
        {
            ClosesLocationListItem = closesLocationListItem;
            MapViewModel?.ClosesLocationUpdated(closesLocationListItem.LocationResponse, false);
            if (MapViewModel != null)
            {
                await NavigationService.ChangePresentation(new MvxPagePresentationHint(typeof(MapViewModel)));
                MapViewModel.Collapsed = false;
            }
        }

        public string GroupName => "LocationTabGroupName";
        public IMvxViewModel SelectedTab { get; set; }

        public void OnTabSwitched(TabViewModelAttribute selectedTabAttribute)
        {
        }

        public override async void ViewAppeared()
        {
            // Tabs are loaded before the base ViewAppeared runs.
            await LoadTabs();
            base.ViewAppeared();
        }

        private async Task LoadTabs()
        {
            // Returns without setting the flag, so a later appearance while this tab is active can
            // still load the tabs.
            if (!this.TabIsActive<MainViewModel>())
            {
                return;
            }

            if (_hasLoadedTabs)
            {
                return;
            }

            // Set before any await, so an appearance during the navigation below does not build a
            // second map.
            _hasLoadedTabs = true;

            MapViewModel = Mvx.IoCProvider.IoCConstruct<MapViewModel>();
            if (ClosesLocationListItem != null)
            {
                MapViewModel.ClosesLocationUpdated(ClosesLocationListItem.LocationResponse, false);
                MapViewModel.Collapsed = false;
            }
            // The map is navigated to first and the list second, which fixes their order.
            await NavigationService.Navigate(MapViewModel);
            await NavigationService.Navigate<ListViewModel>();
        }
    }
}
