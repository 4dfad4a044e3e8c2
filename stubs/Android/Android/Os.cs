// Stand-in for Android.Runtime, Android.OS and Android.Util (Mono.Android): interop attributes, bundles, the main
// looper (the phone's UI thread), display metrics and the log.
using Phone;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class RegisterAttribute(string name) : Attribute { public string Name { get; } = name; }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.OS
{
    public enum BuildVersionCodes { Lollipop = 21, M = 23, N = 24, O = 26, Q = 29, S = 31, Tiramisu = 33, UpsideDownCake = 34 }

    public static class Build
    {
        // The phone runs Android 14.
        public static class VERSION { public static BuildVersionCodes SdkInt => BuildVersionCodes.UpsideDownCake; }
    }

    // Key/value bag handed to lifecycle methods and intents.
    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, object?> _v = new();
        public Bundle() { }
        public Bundle(Bundle? other) { if (other != null) PutAll(other); }
        public void PutAll(Bundle other) { foreach (var kv in other._v) _v[kv.Key] = kv.Value; }
        public bool ContainsKey(string? key) => key != null && _v.ContainsKey(key);
        public ICollection<string> KeySet() => _v.Keys;
        public bool IsEmpty => _v.Count == 0;
        public void Remove(string? key) { if (key != null) _v.Remove(key); }
        public void PutString(string? key, string? value) => _v[key ?? ""] = value;
        public void PutInt(string? key, int value) => _v[key ?? ""] = value;
        public void PutLong(string? key, long value) => _v[key ?? ""] = value;
        public void PutBoolean(string? key, bool value) => _v[key ?? ""] = value;
        public string? GetString(string? key) => Get<string>(key);
        /// <summary>
        /// A key holding another type gives 0 here, while Android returns defaultValue in that
        /// case; GetLong and GetBoolean behave the same way.
        /// </summary>
        public int GetInt(string? key, int defaultValue = 0) => ContainsKey(key) ? Get<int>(key) : defaultValue;
        public long GetLong(string? key, long defaultValue = 0) => ContainsKey(key) ? Get<long>(key) : defaultValue;
        public bool GetBoolean(string? key, bool defaultValue = false) => ContainsKey(key) ? Get<bool>(key) : defaultValue;
        private T? Get<T>(string? key) => key != null && _v.TryGetValue(key, out var v) && v is T t ? t : default;
        public override string ToString() => "{" + string.Join(", ", _v.Select(kv => kv.Key + "=" + kv.Value)) + "}";
    }

    public interface IBinder { }
    internal sealed class Binder : Java.Lang.Object, IBinder { }

    // The main looper is the phone's UI thread; there is no other.
    public sealed class Looper : Java.Lang.Object
    {
        private Looper() { }
        public static Looper MainLooper { get; } = new();
        public static Looper? MyLooper() => Device.IsUiThread ? MainLooper : null;
    }

    // Posts onto the phone's UI loop; RemoveCallbacksAndMessages drops what this handler still has pending.
    public class Handler : Java.Lang.Object
    {
        private readonly List<Posted> _pending = new();
        public Handler() { }
        public Handler(Looper looper) { }
        public bool Post(Action action) => PostDelayed(action, 0);
        public bool PostDelayed(Action action, long delayMillis)
        {
            Posted? item = null;
            item = Device.PostDelayed(() => { lock (_pending) _pending.Remove(item!); action(); }, TimeSpan.FromMilliseconds(Math.Max(0, delayMillis)));
            lock (_pending) _pending.Add(item);
            return true;
        }
        /// <summary>
        /// The token is ignored and every pending post is cancelled, whereas Android clears
        /// everything only for a null token and otherwise drops just the callbacks and messages
        /// carrying that token.
        /// </summary>
        public void RemoveCallbacksAndMessages(Java.Lang.Object? token)
        {
            lock (_pending) { foreach (var p in _pending) p.Cancel(); _pending.Clear(); }
        }
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    // The phone's screen (Phone.Device: 1080 x 1920 pixels at density 3).
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density => Device.Density;
        public float ScaledDensity => Device.Density;
        public int DensityDpi => (int)(160 * Device.Density);
        public int WidthPixels => Device.ScreenWidth;
        public int HeightPixels => Device.ScreenHeight;
    }

    public static class TypedValue
    {
        /// <summary>
        /// metrics is ignored and both Dip and Sp scale by Device.Density, whereas Android reads
        /// metrics.Density for Dip and metrics.ScaledDensity for Sp.
        /// </summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics? metrics) => unit == ComplexUnitType.Px ? value : value * Device.Density;
    }

    // Warnings and errors are printed by the phone; the rest is dropped.
    public static class Log
    {
        public static int Debug(string? tag, string msg) => 0;
        public static int Info(string? tag, string msg) => 0;
        public static int Warn(string? tag, string msg) { Device.Print($"[log W/{tag}] {msg}"); return 0; }
        public static int Error(string? tag, string msg) { Device.Print($"[log E/{tag}] {msg}"); return 0; }
    }
}
