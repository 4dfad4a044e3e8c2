/*
 * Holds one shared map filter and exposes a command that opens the filter screen with it.
 * SaveFilter and Search replace or change that filter. They then reload every open
 * location-listing screen and the map.
 */
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Contracts;
using TorbeZo.Core.ViewModels.Locations;

namespace TorbeZo.Core.Services;

class FilterService
{
    FilterRequest Filter { get; set; }

    public FreedCommand C_Filter { get; }
    IFreedNavigationService NavigationService { get; }

    public FilterService(IFreedNavigationService navigationService)
    {
        C_Filter = new Command(GetType().FullName + "_Filter", DoFilter) { Icon = Images.IconFilter, Type = ButtonType.Icon };
        NavigationService = navigationService;
        // Starts loading the default filter in the background without waiting, so a later
        // GetFilter call may already find it cached.
        Task.Run(GetFilter);
    }

    /// <summary>
    /// Every caller receives the same instance, so changes made to it, as in Search, are visible
    /// everywhere.
    /// </summary>
    public async Task<FilterRequest> GetFilter() => Filter ??= await FilterRequest.CreateMapFilter(false);

    async void DoFilter(object obj)
    {
        FilterRequest filter = await GetFilter();
        await NavigationService.Navigate<FilterViewModel, FilterRequest>(filter);
    }

    public async Task SaveFilter(FilterRequest filter)
    {
        Filter = filter;
        
        Task reloadMap = NavigationService.GetViewModel<MapViewModel>()?.LoadClosesLocation(false) ?? Task.CompletedTask;

        // Each IFilterViewModel refetches with the new filter while the map reloads. The method
        // finishes only when all of them have.
        await Task.WhenAll(NavigationService.GetViewModels<IFilterViewModel>()
            .Select(i => i.DoFetchLocations(filter))
            .ToArray()
            .Concat([reloadMap]));
    }

    public async Task Search(string search)
    {
        FilterRequest filter = await GetFilter();

        // If no filter could be obtained, the search text is dropped and nothing reloads.
        if (filter == null) return;

        filter.SearchQuery = search;
        await SaveFilter(filter);
    }
}
