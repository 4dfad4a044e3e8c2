/*
 * A form item whose value is a station. It keeps a private select item, opens the pick list on it
 * through SearchCommand, and copies the item chosen there into its own Value.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.BL.Sections.Contracts;
using Freed.Core.Extensions;
using TorbeZo.Core.Commands;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Core.BL.SectionItems
{
    /// <summary>
    /// A station field: its search opens the pick list, which searches the stations by the typed
    /// text; the chosen station becomes the value.
    /// </summary>
    internal class LocationSectionItem : BaseSectionItem<IListItem>
    {
        private readonly OGSelectSectionItem _search;

        public LocationSectionItem()
        {
            // The same _search is passed to every SelectViewModel this item opens, so a choice
            // made there always lands in this item's Value.
            _search = new OGSelectSectionItem
            {
                SearchAction = Search,
                OnValueChanged = (_, station) => Value = station
            };
            SearchCommand = new Command(GetType().FullName + "_Search",
                _ => Mvx.IoCProvider.Resolve<IFreedNavigationService>().Navigate(new SelectViewModel(_search)));
        }

        public FreedCommand SearchCommand { get; }

        private static async Task<ObservableCollection<IListItem>> Search(string text)
        {
            var stations = await Mvx.IoCProvider.Resolve<FuelingLocationService>().FetchLocations(new FilterRequest { SearchQuery = text });
            // A null result from the service gives a null list rather than an empty one.
            return stations?.ToObservableCollection();
        }
    }
}
