/*
 * Holds the map's state. Load reads the saved filter and, at the same time, fetches every station
 * of it into Items and the nearest station into ClosesLocation, along with CurrentLocation from
 * the geolocation service. Marker taps, nearest-station updates and a granted location permission
 * each replace the card, and Collapsed decides whether it shows folded. A favourite changed
 * elsewhere is written into both the markers and the card. Each backing property raises its own
 * change notice so the view can bind to it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.Attributes;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.ViewModels.Contracts;
using Location = Freed.Core.BL.Location;

namespace TorbeZo.Core.ViewModels.Locations
{
    /// <summary>
    /// The map tab: a marker per station of the current filter and, once a location is known, the
    /// nearest station's card.
    /// </summary>
    [TabViewModel(0, true, "LocationTabGroupName")]
    internal class MapViewModel(FilterService filterService, FuelingLocationService locationService, GeolocationService geolocationService)
        : AppViewModel, IClosesLocationViewModel, ILocationPermissionViewModel, IFilterViewModel, IFavoriteUpdatableViewModel
    {
        private ObservableCollection<LocationResponse> _items;
        private ClosesLocationListItem _closesLocation;
        /// <summary>
        /// The card starts folded until a tap or an update says otherwise.
        /// </summary>
        private bool _collapsed = true;
        private Location _currentLocation;
        private LocationResponse _searchedLocation;

        /*
            Properties
        */

        private FilterService FilterService { get; } = filterService;
        private FuelingLocationService LocationService { get; } = locationService;
        private GeolocationService GeolocationService { get; } = geolocationService;

        /// <summary>
        /// Records the filter the markers were last fetched with.
        /// </summary>
        public FilterRequest Filter { get; private set; }

        public FreedCommand C_Filter => FilterService.C_Filter;

        /// <summary>
        /// The search bar: a chosen station becomes the searched location.
        /// </summary>
        public LocationSectionItem LocationSectionItem { get; private set; }

        /// <summary>
        /// Read through LocationSectionItem each time, so it only works once CreateCommands has
        /// built that item.
        /// </summary>
        public FreedCommand C_Search => LocationSectionItem.SearchCommand;

        public LocationResponse SearchedLocation
        {
            get => _searchedLocation;
            private set
            {
                _searchedLocation = value;
                RaisePropertyChanged(nameof(SearchedLocation));
            }
        }

        public ObservableCollection<LocationResponse> Items
        {
            get => _items;
            private set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        public ClosesLocationListItem ClosesLocation
        {
            get => _closesLocation;
            private set
            {
                _closesLocation = value;
                RaisePropertyChanged(nameof(ClosesLocation));
                // HasClosesLocation is derived from this property, so its notice is raised here
                // too.
                RaisePropertyChanged(nameof(HasClosesLocation));
            }
        }

        public bool HasClosesLocation => ClosesLocation is not null;

        /// <summary>
        /// Whether the nearest station's card is folded.
        /// </summary>
        public bool Collapsed
        {
            get => _collapsed;
            set
            {
                _collapsed = value;
                RaisePropertyChanged(nameof(Collapsed));
            }
        }

        public Location CurrentLocation
        {
            get => _currentLocation;
            private set
            {
                _currentLocation = value;
                RaisePropertyChanged(nameof(CurrentLocation));
            }
        }

        /*
            Methods
        */

        protected override async Task Load()
        {
            try
            {
                IsLoading = true;
                var filter = await FilterService.GetFilter();
                // Both fetches run concurrently, and Load returns when both have ended. IsLoading
                // stays true until then, and the finally resets it even if either fetch fails.
                await Task.WhenAll(DoFetchLocations(filter), LoadClosesLocation(true));
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// All stations of the filter in one page.
        /// </summary>
        public async Task DoFetchLocations(FilterRequest filter)
        {
            Filter = filter;
            var locations = await LocationService.FetchLocations(filter);
            // A null result becomes an empty collection, and entries that aren't LocationResponse
            // are dropped. A fresh collection is assigned each time, so the setter notifies the
            // map.
            Items = locations?.OfType<LocationResponse>().ToObservableCollection() ?? [];
        }

        /// <summary>
        /// The nearest station of the saved filter; its card stays folded or open as it is.
        /// </summary>
        public async Task LoadClosesLocation(bool allowCachedLocation)
        {
            CurrentLocation = await GeolocationService.GetLastLocation(false);
            // The lookup uses the filter from FilterService, not the Filter property. Load passes
            // true for allowCachedLocation, while a granted permission passes false. A null result
            // leaves the current card as it was.
            var location = await LocationService.FetchClosesLocation(allowCachedLocation, await FilterService.GetFilter());
            if (location is not null)
                ClosesLocation = new ClosesLocationListItem(location);
        }

        /// <summary>
        /// A new location's nearest station; the camera follows the location.
        /// </summary>
        public async void ClosesLocationUpdated(LocationResponse locationResponse)
        {
            // Goes through the two-argument overload with collapsed true, then refreshes
            // CurrentLocation after the card is set.
            ClosesLocationUpdated(locationResponse, true);
            CurrentLocation = await GeolocationService.GetLastLocation(false);
        }

        public void ClosesLocationUpdated(LocationResponse locationResponse, bool collapsed)
        {
            ClosesLocation = new ClosesLocationListItem(locationResponse);
            Collapsed = collapsed;
        }

        /// <summary>
        /// Started without being awaited, so the permission callback returns at once.
        /// </summary>
        public void OnLocationPermissionGranted() => _ = LoadClosesLocation(false);

        /// <summary>
        /// A tapped marker's station opens in the card.
        /// </summary>
        protected override void DoItemTapped(object obj)
        {
            // The base handling runs first, and a tapped object that isn't a LocationResponse
            // changes nothing here.
            base.DoItemTapped(obj);
            if (obj is LocationResponse location)
                ClosesLocationUpdated(location, false);
        }

        public void UpdateFavorite(int locationId, bool isFavorite)
        {
            // The card's station is appended so it is updated even when it isn't among the
            // markers. A missing card adds null, which the l?. check skips. For example,
            // favouriting id 7 while the card shows station 7 updates both the marker and the
            // card.
            foreach (var location in (Items ?? []).Append(ClosesLocation?.LocationResponse).Where(l => l?.LocationId == locationId))
                location.IsFavorite = isFavorite;
        }

        protected override void CreateCommands()
        {
            base.CreateCommands();
            // The search bar is built here, alongside the commands, so C_Search has an item to
            // read. A chosen value that isn't a LocationResponse sets SearchedLocation to null.
            LocationSectionItem = new LocationSectionItem
            {
                Placeholder = T_Search,
                OnValueChanged = (_, station) => SearchedLocation = station as LocationResponse
            };
        }

        /*
            Public properties
        */

        public string T_Search { get; private set; }
    }
}
