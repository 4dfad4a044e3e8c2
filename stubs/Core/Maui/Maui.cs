// Stand-in for the Microsoft.Maui Essentials members the app calls. On plain net10.0 the served
// package throws for them, so the phone (stubs/Host, the tests) sets their state here.

namespace Microsoft.Maui
{
    /// <summary>
    /// A platform event heard only by the app installed now (the current container), so an app
    /// that was replaced hears nothing.
    /// </summary>
    internal class InstallEvent<TArgs>
    {
        private readonly System.Runtime.CompilerServices.ConditionalWeakTable<object, List<EventHandler<TArgs>>> _handlers = new();

        private List<EventHandler<TArgs>> Current => _handlers.GetOrCreateValue(MvvmCross.Mvx.IoCProvider ?? (object)this);

        public void Add(EventHandler<TArgs> handler)
        {
            lock (_handlers)
                Current.Add(handler);
        }

        public void Remove(EventHandler<TArgs> handler)
        {
            lock (_handlers)
                Current.Remove(handler);
        }

        public void Raise(TArgs args)
        {
            EventHandler<TArgs>[] handlers;
            lock (_handlers)
                handlers = Current.ToArray();
            foreach (var handler in handlers)
                handler(null, args);
        }
    }
}

namespace Microsoft.Maui.Storage
{
    public interface IPreferences
    {
        T Get<T>(string key, T defaultValue, string sharedName = null);
        void Set<T>(string key, T value, string sharedName = null);
        void Remove(string key, string sharedName = null);
    }

    /// <summary>
    /// Keeps values per shared name, for as long as the app is installed.
    /// </summary>
    public class PreferencesStore : IPreferences
    {
        private readonly Dictionary<string, object> _values = new();

        private static string Name(string key, string sharedName) => (sharedName ?? string.Empty) + "/" + key;

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            lock (_values)
                return _values.TryGetValue(Name(key, sharedName), out var value) ? (T)value : defaultValue;
        }

        public void Set<T>(string key, T value, string sharedName = null)
        {
            lock (_values)
            {
                if (value is null)
                    _values.Remove(Name(key, sharedName));
                else
                    _values[Name(key, sharedName)] = value;
            }
        }

        public void Remove(string key, string sharedName = null)
        {
            lock (_values)
                _values.Remove(Name(key, sharedName));
        }
    }
}

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess
    {
        Unknown,
        None,
        Local,
        ConstrainedInternet,
        Internet
    }

    public enum ConnectionProfile
    {
        Unknown,
        WiFi
    }

    public class ConnectivityChangedEventArgs(NetworkAccess access, IEnumerable<ConnectionProfile> connectionProfiles) : EventArgs
    {
        public NetworkAccess NetworkAccess { get; } = access;

        public IEnumerable<ConnectionProfile> ConnectionProfiles { get; } = connectionProfiles;
    }

    public static class Connectivity
    {
        private static readonly Microsoft.Maui.InstallEvent<ConnectivityChangedEventArgs> Changed = new();

        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add => Changed.Add(value);
            remove => Changed.Remove(value);
        }

        /// <summary>
        /// The phone's network switch.
        /// </summary>
        public static void SetNetworkAccess(NetworkAccess access)
        {
            NetworkAccess = access;
            Changed.Raise(new ConnectivityChangedEventArgs(access, [ConnectionProfile.WiFi]));
        }
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class MainThread
    {
        /// <summary>
        /// Runs an action on the phone's UI thread; without a phone it runs at once.
        /// </summary>
        public static Action<Action> Dispatcher { get; set; }

        /// <summary>
        /// Tells whether the caller is on the phone's UI thread; without a phone every thread is.
        /// </summary>
        public static Func<bool> IsMainThreadCheck { get; set; }

        public static bool IsMainThread => IsMainThreadCheck?.Invoke() ?? true;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (Dispatcher == null)
                action();
            else
                Dispatcher(action);
        }

        public static Task InvokeOnMainThreadAsync(Action action)
        {
            var done = new TaskCompletionSource();
            BeginInvokeOnMainThread(() =>
            {
                try
                {
                    action();
                    done.SetResult();
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            return done.Task;
        }
    }

    public enum NavigationMode
    {
        None,
        Driving
    }

    public class MapLaunchOptions
    {
        public string Name { get; set; }

        public NavigationMode NavigationMode { get; set; }
    }

    /// <summary>
    /// The phone's maps app, opened at a place; shown where Browser shows opened pages.
    /// </summary>
    public static class Map
    {
        public static Task OpenAsync(double latitude, double longitude, MapLaunchOptions options) =>
            Browser.OpenAsync(FormattableString.Invariant($"geo:{latitude},{longitude}?q={Uri.EscapeDataString(options?.Name ?? string.Empty)}&mode={options?.NavigationMode}"));
    }

    /// <summary>
    /// Opens the phone's settings of this app; shown where Browser shows opened pages.
    /// </summary>
    public static class AppInfo
    {
        public static void ShowSettingsUI() => Browser.OpenAsync("settings:app");
    }

    public enum BrowserLaunchMode
    {
        SystemPreferred,
        External
    }

    public static class Browser
    {
        /// <summary>
        /// Where the phone shows an opened page; by default it is written to the console.
        /// </summary>
        public static Action<string> Opened { get; set; } = url => Console.WriteLine("Opened " + url);

        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode = BrowserLaunchMode.SystemPreferred)
        {
            Opened?.Invoke(uri);
            return Task.FromResult(true);
        }
    }
}

namespace Microsoft.Maui.Devices
{
    public readonly record struct DevicePlatform(string Name)
    {
        public static DevicePlatform Android { get; } = new("Android");
        public static DevicePlatform iOS { get; } = new("iOS");
        public static DevicePlatform Unknown { get; } = new("Unknown");

        public override string ToString() => Name;
    }

    /// <summary>
    /// The phone is an Android 14 device.
    /// </summary>
    public static class DeviceInfo
    {
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;

        public static Version Version { get; set; } = new(14, 0);
    }
}

namespace Microsoft.Maui.Devices.Sensors
{
    public class Location(double latitude, double longitude)
    {
        public double Latitude { get; } = latitude;

        public double Longitude { get; } = longitude;
    }

    public class GeolocationLocationChangedEventArgs(Location location) : EventArgs
    {
        public Location Location { get; } = location;
    }

    /// <summary>
    /// The phone's position fix; unknown until the phone reports one.
    /// </summary>
    public static class Geolocation
    {
        private static readonly InstallEvent<GeolocationLocationChangedEventArgs> Changed = new();
        private static Location _location;

        public static event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged
        {
            add => Changed.Add(value);
            remove => Changed.Remove(value);
        }

        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(_location);

        /// <summary>
        /// The phone's position fix; null forgets it.
        /// </summary>
        public static void SetLocation(Location location)
        {
            _location = location;
            if (location != null)
                Changed.Raise(new GeolocationLocationChangedEventArgs(location));
        }
    }
}
