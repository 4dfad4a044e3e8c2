/*
 * Feeds the station list from the saved filter. Load reads the filter from FilterService and, when
 * there is one, fetches the first page through LoadItems, and a reload takes the same path. Typed
 * search text goes to FilterService after a pause. A favourite changed elsewhere is patched into
 * the loaded rows in place, without a refetch.
 */
using System.Threading.Tasks;
using Freed.Core.Attributes;
using System.Linq;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.ViewModels.Locations
{
    /// <summary>
    /// The station list tab: the stations of the current filter, a page at a time, and a text
    /// search that narrows the filter.
    /// </summary>
    [TabViewModel(1, false, "LocationTabGroupName")]
    internal class ListViewModel(FilterService filterService, FuelingLocationService locationService)
        : ListViewModel<IListItem>, IFilterViewModel, IFavoriteUpdatableViewModel
    {
        private const int PageSize = 15;
        private string _searchInput;

        /*
            Properties
        */

        private FilterService FilterService { get; } = filterService;
        private FuelingLocationService LocationService { get; } = locationService;

        public FreedCommand C_Filter => FilterService.C_Filter;

        /// <summary>
        /// Searches once typing has paused for 750 ms.
        /// </summary>
        public string SearchInput
        {
            get => _searchInput;
            set
            {
                _searchInput = value;
                // Each set starts its own delayed task, and after 750 ms that task searches only
                // if no later keystroke has replaced the text. For example, typing "a" then "ab"
                // within the pause leaves the first task idle and runs one search for "ab".
                Task.Run(async () =>
                {
                    await Task.Delay(750);
                    if (value == _searchInput)
                        await FilterService.Search(value);
                });
            }
        }

        /*
            Methods
        */

        protected override async Task Load()
        {
            var filter = await FilterService.GetFilter();
            if (filter is not null)
                await DoFetchLocations(filter);
        }

        public Task DoFetchLocations(FilterRequest filter)
        {
            // The request comes from filter.Clone(1) and takes this tab's page size of 15 before
            // LoadItems runs the fetch.
            var request = filter.Clone(1);
            request.PageSize = PageSize;
            return LoadItems(() => LocationService.FetchLocations(request));
        }

        /// <summary>
        /// A reload goes through Load, so it reads the filter from FilterService again instead of
        /// reusing the last request.
        /// </summary>
        protected override Task DoLoadData() => Load();

        public void UpdateFavorite(int locationId, bool isFavorite)
        {
            // With no items loaded the loop runs over an empty list. Only LocationResponse rows
            // with that id change, and every such row is updated.
            foreach (var location in Items?.OfType<LocationResponse>().Where(l => l.LocationId == locationId) ?? [])
                location.IsFavorite = isFavorite;
        }

        /*
            Public properties
        */

        public string T_SearchPlaceholder { get; private set; }
    }
}
