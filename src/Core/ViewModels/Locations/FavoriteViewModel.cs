using System.Linq;
using System.Threading.Tasks;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.ViewModels.Locations
{
    /// <summary>
    /// The favourites tab: the user's favourite stations a page at a time; it reloads when a
    /// favourite changes anywhere.
    /// </summary>
    [MainTabViewModel(2, "MainTabGroupName", TabIconName = "IconTab2", TabSelectedIconName = "IconTab2Selected")]
    internal class FavoriteViewModel(FuelingLocationService locationService, ITokenHolder tokenHolder)
        : ListViewModel<LocationResponse>, IFavoriteLocationViewModel
    {
        private const int PageSize = 15;

        /*
            Properties
        */

        private FuelingLocationService LocationService { get; } = locationService;
        private ITokenHolder TokenHolder { get; } = tokenHolder;

        /*
            Methods
        */

        protected override Task Load() => DoLoadData();

        /// <summary>
        /// Without an account the tab asks to log in.
        /// </summary>
        protected override async Task DoLoadData()
        {
            if (!TokenHolder.IsLoggedIn)
            {
                ShowScreenNotification(NotLoggedInHelper.Instance.CreateNotice(T_NotLoggedInTitle, T_NotLoggedInBody));
                return;
            }

            await LoadItems(() => LocationService.FetchFavoriteLocations(1, PageSize));
        }

        public async void FavoriteUpdated() => await DoLoadData();

        /*
            Public properties
        */

        public string T_NotLoggedInTitle { get; private set; }
        public string T_NotLoggedInBody { get; private set; }
    }
}
