using System.Threading.Tasks;
using Freed.Core.Controllers.Contracts;
using Microsoft.Maui.Devices.Sensors;
using Location = Freed.Core.BL.Location;

namespace TorbeZo.Core.Services;

/// <summary>
/// The device's last known location, known only while the location permission is granted.
/// </summary>
internal class GeolocationService : IAppControllerService
{
    private Location _lastLocation;
    private bool _listening;

    /// <summary>
    /// With refresh the platform is asked for its current fix; otherwise a known location is
    /// returned as it is.
    /// </summary>
    public async Task<Location> GetLastLocation(bool refresh)
    {
        if (!Mvx.IoCProvider.Resolve<PermissionService>().HasPermission(PermissionType.Location))
            return null;

        if (refresh || _lastLocation is null)
        {
            var fix = await Geolocation.GetLastKnownLocationAsync();
            if (fix is not null)
                _lastLocation = new Location(fix.Latitude, fix.Longitude);
        }

        return _lastLocation;
    }

    /// <summary>
    /// Starts following the device once the location permission is granted; each new fix
    /// refreshes the nearest station.
    /// </summary>
    public void UpdateLocationPermission()
    {
        if (_listening)
            return;

        _listening = true;
        Geolocation.LocationChanged += OnLocationChanged;
        _ = Mvx.IoCProvider.Resolve<FuelingLocationService>().FetchClosesLocation();
    }

    private void OnLocationChanged(object sender, GeolocationLocationChangedEventArgs e)
    {
        _lastLocation = new Location(e.Location.Latitude, e.Location.Longitude);
        _ = Mvx.IoCProvider.Resolve<FuelingLocationService>().FetchClosesLocation();
    }
}
