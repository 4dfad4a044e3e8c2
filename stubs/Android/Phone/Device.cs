// Stand-in for the Android system around the app: the application object, the activity stack and its lifecycle,
// permission prompts (printed and granted), other apps (intents printed, never opened) and file/photo picks.
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Views;
using Uri = Android.Net.Uri;

namespace Phone;

public static partial class Device
{
    private static readonly List<Activity> Stack = new();
    private static readonly HashSet<string> Granted = new();
    private static readonly HashSet<string> Dangerous =
    [
        Android.Manifest.Permission.AccessFineLocation, Android.Manifest.Permission.AccessCoarseLocation, Android.Manifest.Permission.PostNotifications,
        Android.Manifest.Permission.Camera, Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.ReadMediaImages
    ];
    private static (Activity Activity, int RequestCode)? _pendingPick;

    public static int ScreenWidth { get; set; } = 1080;
    public static int ScreenHeight { get; set; } = 1920;
    public static float Density { get; set; } = 3f;
    public static string PackageName { get; set; } = "app.under.test";
    /// <summary>How permission prompts are answered (default: granted).</summary>
    public static bool GrantPermissions { get; set; } = true;
    /// <summary>What the app asked other apps to open (URLs, settings, maps, shares), in order.</summary>
    public static List<string> Opened { get; } = new();

    /// <summary>Normal permissions are always granted; dangerous ones once a prompt (or Grant) granted them.</summary>
    public static bool IsGranted(string permission) { lock (Granted) return !Dangerous.Contains(permission) || Granted.Contains(permission); }
    public static void Grant(string permission) { lock (Granted) Granted.Add(permission); }
    public static void Revoke(string permission) { lock (Granted) Granted.Remove(permission); }

    public static Android.App.Application? Application => Android.App.Application.Current;
    /// <summary>The activity stack, bottom first.</summary>
    public static IReadOnlyList<Activity> Activities { get { lock (Stack) return Stack.ToList(); } }
    /// <summary>The activity on screen: the top one that is not finishing.</summary>
    public static Activity? Top { get { lock (Stack) return Stack.LastOrDefault(a => !a.IsFinishing) ?? Stack.LastOrDefault(); } }

    /// <summary>Creates the application through its (IntPtr, JniHandleOwnership) constructor (else a parameterless one) and calls OnCreate.</summary>
    public static Android.App.Application Boot(Type applicationType) => Invoke(() =>
    {
        var ctor = applicationType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, [typeof(IntPtr), typeof(Android.Runtime.JniHandleOwnership)]);
        var app = (Android.App.Application)(ctor?.Invoke([IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer]) ?? Activator.CreateInstance(applicationType, nonPublic: true)!);
        Android.App.Application.Current = app;
        app.OnCreate();
        return app;
    });

    /// <summary>Boots the assembly's Application subclass (the [Application] one, else the only concrete one),
    /// then starts its [Activity(MainLauncher = true)].</summary>
    public static Activity? Launch(Assembly appAssembly)
    {
        var types = appAssembly.GetTypes();
        var apps = types.Where(t => typeof(Android.App.Application).IsAssignableFrom(t) && !t.IsAbstract).ToList();
        var appType = apps.FirstOrDefault(t => t.GetCustomAttribute<ApplicationAttribute>() != null) ?? (apps.Count == 1 ? apps[0] : null);
        if (appType == null) Warn($"no concrete [Application] class in {appAssembly.GetName().Name}; booting a plain Application");
        Boot(appType ?? typeof(Android.App.Application));
        var launcher = types.FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        if (launcher != null) return Start(launcher);
        Warn($"no [Activity(MainLauncher = true)] in {appAssembly.GetName().Name}");
        return null;
    }

    /// <summary>Starts an activity (public or internal, parameterless constructor) and runs it to resumed.</summary>
    public static Activity Start(Type activityType, Intent? intent = null) =>
        Invoke(() => StartNow(activityType, intent ?? new Intent(Android.App.Application.Context, activityType), null, null));

    internal static void StartActivity(Context from, Intent intent, int? requestCode) => Post(() => Route(from, intent, requestCode));

    private static void Route(Context from, Intent intent, int? requestCode)
    {
        if (intent.ComponentType is { } type && typeof(Activity).IsAssignableFrom(type)) { StartNow(type, intent, from as Activity, requestCode); return; }
        if (intent.Action == Intent.ActionChooser && intent.ChooserTarget != null) { Route(from, intent.ChooserTarget, requestCode); return; }
        if (intent.Action is Intent.ActionPick or Intent.ActionGetContent && requestCode != null && from is Activity a)
        {
            _pendingPick = (a, requestCode.Value);
            Print($"[pick] the app asks for {(intent.GetBooleanExtra(Intent.ExtraAllowMultiple, false) ? "files" : "a file")} ({intent.Type ?? "any"}); answer with pick PATH...");
            return;
        }
        ReportOpened(intent.ToString());
    }

    /// <summary>Records and prints something the app opened outside itself (also for other stand-ins, e.g. MAUI's Browser).</summary>
    public static void ReportOpened(string what)
    {
        lock (Opened) Opened.Add(what);
        Print("[open] " + what);
    }

    private static Activity StartNow(Type type, Intent intent, Activity? requester, int? requestCode)
    {
        var top = Top;
        var clearing = new List<Activity>();
        lock (Stack)
        {
            if (intent.Flags.HasFlag(ActivityFlags.ClearTask)) clearing.AddRange(Stack);
            else if (intent.Flags.HasFlag(ActivityFlags.ClearTop) && Stack.FindLastIndex(s => s.GetType() == type && !s.IsFinishing) is var i and >= 0)
                clearing.AddRange(Stack.Skip(i));
        }
        if (top != null && top.GetType() == type && intent.Flags.HasFlag(ActivityFlags.SingleTop) && (clearing.Count == 0 || clearing[0] == top))
        {
            top.DoNewIntent(intent);
            return top;
        }
        var activity = (Activity)Activator.CreateInstance(type, nonPublic: true)!;
        activity.Intent = intent;
        activity.ThemeName = type.GetCustomAttribute<ActivityAttribute>()?.Theme;
        if (activity.ThemeName is { } theme && theme.StartsWith("@style/") && !ResourceTable.Has("style", theme[7..]))
            Warn($"missing style {theme[7..]} (theme of {type.Name})");
        if (requester != null && requestCode != null) (activity.ResultTarget, activity.ResultRequestCode) = (requester, requestCode.Value);
        foreach (var c in clearing) c.IsFinishing = true;
        if (top is { State: LifeState.Resumed }) top.DoPause();
        lock (Stack) Stack.Add(activity);
        try
        {
            activity.DoCreate();
            if (!activity.IsFinishing) { activity.DoStart(false); activity.DoResume(); }
        }
        catch
        {
            // On a phone the app would crash; here the broken activity goes and the one below comes back.
            lock (Stack) Stack.Remove(activity);
            foreach (var c in clearing) c.IsFinishing = false;
            if (top is { State: LifeState.Paused }) top.DoResume();
            throw;
        }
        if (top is { IsDestroyed: false, State: LifeState.Paused }) top.DoStop();
        foreach (var c in clearing) Destroy(c);
        if (activity.IsFinishing) Destroy(activity);
        RequestLayout();
        return activity;
    }

    /// <summary>A fresh phone for the next install: every activity closed, permissions, picks and
    /// what was printed forgotten.</summary>
    public static void Reset()
    {
        Invoke(() =>
        {
            foreach (var activity in Activities.Reverse()) activity.Finish();
            lock (Granted) Granted.Clear();
            _pendingPick = null;
        });
        WaitIdle();
        lock (Printed) Printed.Clear();
        lock (Opened) Opened.Clear();
        lock (Crashes) Crashes.Clear();
    }

    internal static void Finish(Activity activity)
    {
        if (activity.IsFinishing || activity.IsDestroyed) return;
        activity.IsFinishing = true;
        Post(() => Destroy(activity));
    }

    private static void Destroy(Activity activity)
    {
        if (activity.IsDestroyed) return;
        if (activity.State == LifeState.Resumed) activity.DoPause();
        lock (Stack) Stack.Remove(activity);
        var next = Top;
        if (activity.ResultTarget is { IsDestroyed: false } target) target.DoActivityResult(activity.ResultRequestCode, activity.ResultCode, activity.ResultData);
        if (next is { IsFinishing: false } && next.State is LifeState.Stopped or LifeState.Paused)
        {
            if (next.State == LifeState.Stopped) next.DoStart(true);
            next.DoResume();
        }
        if (activity.State is LifeState.Started or LifeState.Paused) activity.DoStop();
        activity.DoDestroy();
        lock (Stack) if (Stack.Count == 0) Print("(app closed: no activity left)");
        RequestLayout();
    }

    internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
    {
        var asked = permissions.Where(p => !IsGranted(p)).ToList();
        if (asked.Count > 0) Print($"[permission] {string.Join(", ", asked.Select(p => p.Replace("android.permission.", "")))}: {(GrantPermissions ? "granted" : "denied")}");
        if (GrantPermissions) asked.ForEach(Grant);
        Post(() => activity.OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => IsGranted(p) ? Permission.Granted : Permission.Denied).ToArray()));
    }

    public static bool IsPickPending => _pendingPick != null;

    /// <summary>Answers the app's pending file/photo pick with these files (none: the user cancelled).</summary>
    public static bool Pick(params string[] paths) => Invoke(() =>
    {
        if (_pendingPick is not { } pick) { Print("! pick: nothing is waiting for a pick"); return false; }
        _pendingPick = null;
        var data = new Intent();
        if (paths.Length == 1) data.Data = Uri.FromFile(paths[0]);
        if (paths.Length > 1)
        {
            data.ClipData = ClipData.NewRawUri("picked", Uri.FromFile(paths[0]));
            foreach (var p in paths.Skip(1)) data.ClipData.AddItem(new ClipData.Item(Uri.FromFile(p)));
        }
        Print(paths.Length == 0 ? "[pick] cancelled" : $"[pick] {paths.Length} file(s)");
        pick.Activity.DoActivityResult(pick.RequestCode, paths.Length == 0 ? Result.Canceled : Result.Ok, paths.Length == 0 ? null : data);
        return true;
    });

    private static int _layoutChain;
    private static bool _inLayout, _requestedInLayout;

    // Measures and lays out the top activity's window and its dialogs, then calls the global layout listeners.
    internal static void LayoutAll()
    {
        var top = Top;
        if (_inLayout || top == null) return;
        _inLayout = true;
        try
        {
            var roots = top.Dialogs.Where(d => d.IsShowing).Select(d => d.Window!.DecorView).Prepend(top.Window.DecorView).ToList();
            foreach (var root in roots)
            {
                root.Measure(View.Exactly(ScreenWidth), View.Exactly(ScreenHeight));
                root.DoLayout(0, 0, ScreenWidth, ScreenHeight);
            }
            foreach (var root in roots) root.Find(v => { v.ObserverIfAny?.Dispatch(); return false; });
        }
        finally
        {
            _inLayout = false;
            if (!_requestedInLayout) _layoutChain = 0;
            else
            {
                // Something changed while laying out: lay out again, but not forever.
                _requestedInLayout = false;
                if (++_layoutChain <= 20) RequestLayout();
                else if (_layoutChain == 21) Warn("the layout keeps changing while it is laid out; stopped laying out again");
            }
        }
    }

    // Lays out now when on the UI thread (before reading positions or scrolling).
    internal static void LayoutNow() { if (IsUiThread && !_inLayout) LayoutAll(); }
}
