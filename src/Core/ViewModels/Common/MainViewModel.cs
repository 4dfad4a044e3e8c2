using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Freed.Core.Attributes;
using Freed.Core.ViewModels.Contracts;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using TorbeZo.Core.Common;
using TorbeZo.Core.Services.Helpers;

namespace TorbeZo.Core.ViewModels.Common
{
    /// <summary>
    /// Host of the main tab bar: opens every view model of its tab group in tab order, leaving out
    /// the tabs whose index falls below 0 when logged out, and starts on the default tab. Then it
    /// asks for the main permissions.
    /// </summary>
    public class MainViewModel : AppViewModel, ITabViewModel
    {
        private bool _hasLoadedTabs;

        /*
            Properties
        */

        public override NavigationBarType NavigationBarType => NavigationBarType.Hidden;

        public override bool CanGoBack => false;

        public string GroupName => "MainTabGroupName";

        public IMvxViewModel SelectedTab { get; set; }

        public void OnTabSwitched(TabViewModelAttribute selectedTabAttribute)
        {
        }

        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            GetService<StartupHelper>().HasSeenMain = true;
            await LoadTabs();
        }

        private async Task LoadTabs()
        {
            if (_hasLoadedTabs)
                return;

            _hasLoadedTabs = true;

            // The attributes are read now, so the tabs follow the current login state.
            var tabs = typeof(MainViewModel).Assembly.GetTypes()
                .Select(type => (Type: type, Attribute: type.GetCustomAttribute<TabViewModelAttribute>(true)))
                .Where(tab => tab.Attribute?.GroupName == GroupName && tab.Attribute.TabIndex >= 0)
                .OrderBy(tab => tab.Attribute.TabIndex)
                .ToArray();

            foreach (var tab in tabs)
                await NavigationService.Navigate(tab.Type);

            var defaultTab = tabs.FirstOrDefault(tab => tab.Attribute.IsDefault).Type;
            if (defaultTab is not null)
                await NavigationService.ChangePresentation(new MvxPagePresentationHint(defaultTab));

            await GetService<PermissionService>().RequestMainPermissions();
        }
    }
}
