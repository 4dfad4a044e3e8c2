// Stand-in for Android.App, Android.Content(.Res, .PM), Android.Net, Android.Provider, Android.Manifest, Android.Resource
// and Android.Views.InputMethods (Mono.Android): contexts, intents, activities, dialogs and the keyboard, driven by the phone.
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Phone;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags { NoAnimation = 0x10000, ClearTask = 0x8000, ClearTop = 0x4000000, NewTask = 0x10000000, SingleTop = 0x20000000, NoHistory = 0x40000000 }

    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        protected Context() { }
        protected Context(IntPtr javaReference, JniHandleOwnership transfer) { }
        public virtual Resources Resources => Resources.Shared;
        public virtual AssetManager? Assets => AssetManager.Shared;
        public virtual string? PackageName => Device.PackageName;
        public virtual Context? ApplicationContext => Android.App.Application.Context;
        public virtual ContentResolver? ContentResolver => ContentResolver.Shared;
        public virtual void StartActivity(Intent? intent) { if (intent != null) Device.StartActivity(this, intent, null); }
        /// <summary>
        /// Only "input_method" gives a service here, and every other name gives null; Android also
        /// returns other system services, such as "connectivity".
        /// </summary>
        public virtual Java.Lang.Object? GetSystemService(string name) => name == InputMethodService ? Android.Views.InputMethods.InputMethodManager.Instance : null;
        public virtual Permission CheckSelfPermission(string permission) => Device.IsGranted(permission) ? Permission.Granted : Permission.Denied;
        public string GetString(int resId) => Resources.GetString(resId);
        public Drawable? GetDrawable(int id) => Resources.GetDrawable(id);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        protected ContextWrapper(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    public interface IDialogInterface { void Cancel(); void Dismiss(); }
    public interface IDialogInterfaceOnKeyListener { bool OnKey(IDialogInterface? dialog, [GeneratedEnum] Keycode keyCode, KeyEvent? e); }
    public interface IDialogInterfaceOnDismissListener { void OnDismiss(IDialogInterface? dialog); }

    // An intent names an activity class of the app (the phone starts it) or asks another app (the phone prints it).
    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW", ActionPick = "android.intent.action.PICK",
            ActionGetContent = "android.intent.action.GET_CONTENT", ActionSend = "android.intent.action.SEND",
            ActionDial = "android.intent.action.DIAL", ActionChooser = "android.intent.action.CHOOSER",
            CategoryOpenable = "android.intent.category.OPENABLE", ExtraText = "android.intent.extra.TEXT",
            ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";

        public Intent() { }
        public Intent(string? action) { Action = action; }
        public Intent(string? action, Android.Net.Uri? uri) { Action = action; Data = uri; }
        /// <summary>
        /// packageContext is ignored and only the type is kept; Android builds a ComponentName from
        /// the context's package and the class.
        /// </summary>
        public Intent(Context? packageContext, Type type) { ComponentType = type; }
        public string? Action { get; set; }
        public Android.Net.Uri? Data { get; set; }
        public string? Type { get; set; }
        public ActivityFlags Flags { get; set; }
        // The activity class this intent names (stand-in for ComponentName).
        public Type? ComponentType { get; set; }
        public ClipData? ClipData { get; set; }
        public Bundle? Extras { get; private set; }
        internal Intent? ChooserTarget;

        public Intent SetAction(string? action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri? data) { Data = data; return this; }
        public Intent SetType(string? type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        /// <summary>
        /// The category is dropped and nothing is stored, whereas Android adds it to the intent's
        /// category set.
        /// </summary>
        public Intent AddCategory(string category) => this;
        private Intent Put(Action<Bundle> put) { put(Extras ??= new Bundle()); return this; }
        public Intent PutExtra(string name, string? value) => Put(b => b.PutString(name, value));
        public Intent PutExtra(string name, int value) => Put(b => b.PutInt(name, value));
        public Intent PutExtra(string name, long value) => Put(b => b.PutLong(name, value));
        public Intent PutExtra(string name, bool value) => Put(b => b.PutBoolean(name, value));
        public Intent PutExtras(Bundle extras) => Put(b => b.PutAll(extras));
        public bool HasExtra(string name) => Extras?.ContainsKey(name) == true;
        public string? GetStringExtra(string name) => Extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => Extras?.GetInt(name, defaultValue) ?? defaultValue;
        public long GetLongExtra(string name, long defaultValue) => Extras?.GetLong(name, defaultValue) ?? defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => Extras?.GetBoolean(name, defaultValue) ?? defaultValue;
        /// <summary>
        /// The title is ignored and the target is kept in a field; Android puts the target and the
        /// title into the chooser's extras (EXTRA_INTENT, EXTRA_TITLE).
        /// </summary>
        public static Intent CreateChooser(Intent? target, string? title) => new(ActionChooser) { ChooserTarget = target };
        public override string ToString() => string.Join(" ", new[] { ComponentType?.Name, Action, Data?.ToString(), Type, Extras is { IsEmpty: false } ? Extras.ToString() : null }.Where(s => s != null));
    }

    public class ClipData : Java.Lang.Object
    {
        private readonly List<Item> _items = new();
        public static ClipData NewRawUri(string? label, Android.Net.Uri? uri) { var c = new ClipData(); c.AddItem(new Item(uri)); return c; }
        public void AddItem(Item item) => _items.Add(item);
        public int ItemCount => _items.Count;
        public Item GetItemAt(int index) => _items[index];
        public class Item(Android.Net.Uri? uri) : Java.Lang.Object { public Android.Net.Uri? Uri { get; } = uri; }
    }

    // Opens file:// URIs from the local disk, which is where picked photos live.
    public class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Shared = new();
        public Stream? OpenInputStream(Android.Net.Uri? uri) => uri == null ? null : File.OpenRead(uri.LocalPath);
        public string? GetType(Android.Net.Uri? uri) => uri == null ? null : System.IO.Path.GetExtension(uri.LocalPath).ToLowerInvariant() switch
        {
            ".png" => "image/png", ".jpg" or ".jpeg" => "image/jpeg", _ => "application/octet-stream"
        };
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1 }
    [Flags] public enum ConfigChanges { KeyboardHidden = 0x20, Orientation = 0x80, UiMode = 0x200, ScreenSize = 0x400 }
    public enum Permission { Granted = 0, Denied = -1 }
}

namespace Android.Content.Res
{
    // The app's resources: names resolve against the files under AppContext.BaseDirectory/Resources (Phone.ResourceTable).
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Shared = new();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new();
        public int GetIdentifier(string? name, string? defType, string? defPackage) => ResourceTable.GetIdentifier(name, defType);
        public string GetResourceEntryName(int resid) => ResourceTable.Find(resid).Name;
        public Drawable? GetDrawable(int id) => ResourceTable.Drawable(id);
        public Drawable? GetDrawable(int id, Theme? theme) => ResourceTable.Drawable(id);
        public Color GetColor(int id, Theme? theme) => ResourceTable.Color(id);
        public string GetString(int id) => ResourceTable.Find(id).Value ?? "";
        public Typeface GetFont(int id) => ResourceTable.Font(id);
        public class Theme : Java.Lang.Object { }
    }

    // App assets: files under AppContext.BaseDirectory/Assets (fonts also under Resources/font).
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Shared = new();
        public Stream Open(string fileName) => File.OpenRead(ResourceTable.AssetPath(fileName) ?? throw new Java.IO.FileNotFoundException(fileName));
    }

    public class ColorStateList : Java.Lang.Object
    {
        private ColorStateList(int color) { DefaultColor = color; }
        public static ColorStateList ValueOf(int color) => new(color);
        public int DefaultColor { get; }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string _text;
        private readonly System.Uri? _uri;
        private Uri(string text) { _text = text; System.Uri.TryCreate(text, UriKind.Absolute, out _uri); }
        public static Uri Parse(string? uriString) => new(uriString ?? "");
        public static Uri FromFile(string path) => new(new System.Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri);
        public string? Scheme => _uri?.Scheme;
        public string? Host => _uri?.Host;
        public string? Path => _uri?.AbsolutePath;
        internal string LocalPath => _uri is { IsFile: true } ? _uri.LocalPath : _text;
        public override string ToString() => _text;
        public override bool Equals(object? obj) => obj is Uri u && u._text == _text;
        public override int GetHashCode() => _text.GetHashCode();
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public const string ActionApplicationDetailsSettings = "android.settings.APPLICATION_DETAILS_SETTINGS",
            ActionAppNotificationSettings = "android.settings.APP_NOTIFICATION_SETTINGS",
            ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS", ExtraAppPackage = "android.provider.extra.APP_PACKAGE";
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION", AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION",
                PostNotifications = "android.permission.POST_NOTIFICATIONS", Camera = "android.permission.CAMERA",
                ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE", ReadMediaImages = "android.permission.READ_MEDIA_IMAGES";
        }
    }

    // Framework resource ids (android.R).
    public sealed class Resource
    {
        public sealed class Color { public const int White = 0x0106000b, Black = 0x0106000c, Transparent = 0x0106000d; }
        public sealed class Id { public const int Content = 0x01020002; }
    }
}

namespace _Microsoft.Android.Resource.Designer
{
    // Base of the generated TorbeZo.Resource; there are no generated ids (lookups go by name).
    public class Resource { }
}

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }
    [Flags] public enum PendingIntentFlags { Immutable = 0x4000000, UpdateCurrent = 0x8000000, CancelCurrent = 0x10000000 }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string? Label { get; set; }
        public string? Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool Exported { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string? Label { get; set; }
        public string? Theme { get; set; }
        public string? Icon { get; set; }
        public bool AllowBackup { get; set; }
        public bool UsesCleartextTraffic { get; set; }
    }

    public class Application : ContextWrapper
    {
        public Application() { }
        public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        // The booted application (Phone.Device.Boot), or a plain one when none was booted.
        public static Context Context => Current ??= new Application();
        internal static Application? Current { get; set; }
        public static SynchronizationContext SynchronizationContext => Device.UiContext;
        public virtual void OnCreate() { }
    }

    internal enum LifeState { New, Created, Started, Resumed, Paused, Stopped, Destroyed }

    // An activity of the app; the phone creates it and runs its lifecycle (Phone.Device.Start).
    public class Activity : ContextWrapper
    {
        private Window? _window;
        internal LifeState State;
        internal readonly List<Dialog> Dialogs = new();
        internal AndroidX.Fragment.App.FragmentManager? Fragments;
        internal Result ResultCode = Result.Canceled;
        internal Intent? ResultData;
        internal Activity? ResultTarget;
        internal int ResultRequestCode = -1;

        public Activity() { }
        protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
        public Intent? Intent { get; set; }
        public Window Window => _window ??= new Window(this);
        public Application? Application => Application.Current;
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed => State == LifeState.Destroyed;
        public string? Title { get; set; }
        public View? CurrentFocus => Window.CurrentFocus;
        public LayoutInflater LayoutInflater => LayoutInflater.From(this);
        // Style named by [Activity(Theme = "@style/...")] (stand-in).
        public string? ThemeName { get; internal set; }

        public virtual void SetContentView(View? view) => Window.SetContentView(view);
        public View? FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T? FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        protected virtual void OnCreate(Bundle? savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnNewIntent(Intent? intent) { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent? data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();
        public virtual void Finish() => Device.Finish(this);
        public void FinishAffinity() { foreach (var a in Device.Activities) a.Finish(); }
        public void SetResult([GeneratedEnum] Result resultCode, Intent? data = null) { ResultCode = resultCode; ResultData = data; }
        public virtual void StartActivityForResult(Intent? intent, int requestCode) { if (intent != null) Device.StartActivity(this, intent, requestCode); }
        public void RequestPermissions(string[] permissions, int requestCode) => Device.RequestPermissions(this, permissions, requestCode);
        /// <summary>
        /// Always false here; Android returns true after the user has denied the permission once
        /// without choosing "don't ask again".
        /// </summary>
        public virtual bool ShouldShowRequestPermissionRationale(string permission) => false;
        /// <summary>
        /// Does nothing here; Android applies the given enter and exit animations to the next
        /// transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        public void RunOnUiThread(Action action) { if (Device.IsUiThread) action(); else Device.Post(action); }

        // Called by the phone; fragments follow the activity's state.
        internal void DoCreate() { OnCreate(null); State = LifeState.Created; Fragments?.DispatchState(2); }
        internal void DoStart(bool restart) { if (restart) OnRestart(); OnStart(); State = LifeState.Started; Fragments?.DispatchState(3); }
        internal void DoResume() { OnResume(); State = LifeState.Resumed; Fragments?.DispatchState(4); Window.DecorView.DispatchAttach(true); }
        internal void DoPause() { Fragments?.DispatchState(3); OnPause(); State = LifeState.Paused; }
        internal void DoStop() { Fragments?.DispatchState(2); OnStop(); State = LifeState.Stopped; }
        internal void DoDestroy()
        {
            foreach (var d in Dialogs.ToList()) d.Dismiss();
            Fragments?.DispatchState(0);
            OnDestroy();
            State = LifeState.Destroyed;
            Window.DecorView.DispatchAttach(false);
        }
        internal void DoNewIntent(Intent intent) { Intent = intent; OnNewIntent(intent); }
        internal void DoActivityResult(int requestCode, Result resultCode, Intent? data) => OnActivityResult(requestCode, resultCode, data);
    }

    // A window on top of its activity; the phone's screen lists its views after the activity's.
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private IDialogInterfaceOnKeyListener? _keyListener;
        private IDialogInterfaceOnDismissListener? _dismissListener;
        private Window? _window;
        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// themeResId is ignored here; Android styles the dialog with that theme.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }
        public Context Context { get; }
        public Window? Window => _window ??= new Window(this);
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        internal Activity? Owner;
        // Name in the phone's screen header (the DialogFragment's class when it has one).
        internal string? DisplayName;
        public event EventHandler? DismissEvent;
        public void SetContentView(View? view) => Window!.SetContentView(view);
        public void SetCancelable(bool flag) => Cancelable = flag;
        /// <summary>
        /// Ignored here; Android dismisses a cancelable dialog on a touch outside it when this is
        /// true.
        /// </summary>
        public void SetCanceledOnTouchOutside(bool cancel) { }
        public void SetOnKeyListener(IDialogInterfaceOnKeyListener? onKeyListener) => _keyListener = onKeyListener;
        public void SetOnDismissListener(IDialogInterfaceOnDismissListener? listener) => _dismissListener = listener;

        public virtual void Show()
        {
            if (IsShowing) return;
            Owner = Context as Activity ?? Device.Top;
            if (Owner == null) { Device.Warn("a dialog was shown with no activity on screen"); return; }
            IsShowing = true;
            Owner.Dialogs.Add(this);
            if (Owner.State == LifeState.Resumed) Window!.DecorView.DispatchAttach(true);
            Device.RequestLayout();
        }
        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Owner?.Dialogs.Remove(this);
            Window!.DecorView.DispatchAttach(false);
            Device.RequestLayout();
            _dismissListener?.OnDismiss(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Cancel() => Dismiss();

        // Back on the phone: the key listener (down, then up), else a cancelable dialog is cancelled.
        internal void PressBack()
        {
            if (_keyListener != null)
            {
                if (_keyListener.OnKey(this, Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back))) return;
                if (IsShowing && _keyListener.OnKey(this, Keycode.Back, new KeyEvent(KeyEventActions.Up, Keycode.Back))) return;
            }
            if (IsShowing && Cancelable) Cancel();
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }
    [Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    [Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }

    // The phone's keyboard only remembers whether it is up.
    public class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new();
        public bool IsActive { get; private set; }
        /// <summary>
        /// Always returns true and ignores the token and flags; Android returns whether the
        /// keyboard was actually hidden.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder? windowToken, [GeneratedEnum] HideSoftInputFlags flags) { IsActive = false; return true; }
        public bool ShowSoftInput(View? view, [GeneratedEnum] ShowFlags flags) { IsActive = true; return true; }
    }
}
