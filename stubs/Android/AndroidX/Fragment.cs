// Stand-in for AndroidX.Fragment.App (Xamarin.AndroidX.Fragment): fragment managers with transactions, the
// fragment lifecycle following its host (activity or parent fragment), dialog fragments shown on top of their
// activity, and the state pager adapter that puts fragments into a ViewPager.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Phone;
using PagerAdapter = AndroidX.ViewPager.Widget.PagerAdapter;

namespace AndroidX.Fragment.App;

// States: 0 initial, 1 created, 2 view created, 3 started, 4 resumed.
public class Fragment : Java.Lang.Object
{
    internal int FState;
    internal FragmentManager? Manager;
    internal int ContainerId;
    private FragmentManager? _child;

    public Fragment() { }
    protected Fragment(IntPtr javaReference, JniHandleOwnership transfer) { }

    public Context? Context => Manager?.Host;
    public FragmentActivity? Activity => Manager?.Host as FragmentActivity;
    public View? View { get; internal set; }
    public Bundle? Arguments { get; set; }
    public string? Tag { get; internal set; }
    public int Id => ContainerId;
    public bool IsAdded => Manager != null && !IsRemoving;
    public bool IsRemoving { get; internal set; }
    public bool IsHidden { get; internal set; }
    public bool IsResumed => FState >= 4;
    public bool IsVisible => IsAdded && !IsHidden && View is { IsAttachedToWindow: true, Visibility: ViewStates.Visible };
    public Fragment? ParentFragment => Manager?.Parent;
    public FragmentManager ParentFragmentManager => Manager ?? throw new Java.Lang.IllegalStateException($"Fragment {GetType().Name} not associated with a fragment manager.");
    public FragmentManager ChildFragmentManager => _child ??= Manager == null
        ? throw new Java.Lang.IllegalStateException($"Fragment {GetType().Name} has not been attached yet.")
        : new FragmentManager(Manager.Host, this) { State = FState };
    public Context RequireContext() => Context ?? throw new Java.Lang.IllegalStateException($"Fragment {GetType().Name} not attached to a context.");
    public FragmentActivity RequireActivity() => Activity ?? throw new Java.Lang.IllegalStateException($"Fragment {GetType().Name} not attached to an activity.");

    public virtual void OnAttach(Context context) { }
    public virtual void OnCreate(Bundle? savedInstanceState) { }
    public virtual View? OnCreateView(LayoutInflater inflater, ViewGroup? container, Bundle? savedInstanceState) => null;
    public virtual void OnViewCreated(View view, Bundle? savedInstanceState) { }
    public virtual void OnActivityCreated(Bundle? savedInstanceState) { }
    public virtual void OnStart() { }
    public virtual void OnResume() { }
    public virtual void OnPause() { }
    public virtual void OnStop() { }
    public virtual void OnDestroyView() { }
    public virtual void OnDestroy() { }
    public virtual void OnHiddenChanged(bool hidden) { }

    internal void MoveToState(int target)
    {
        while (FState < target)
        {
            switch (FState)
            {
                // Every lifecycle callback here gets a null saved state, and nothing is saved or
                // restored. AndroidX passes the saved Bundle back after a fragment is recreated.
                case 0: OnAttach(Manager!.Host); OnCreate(null); FState = 1; break;
                case 1: CreateViewStep(); FState = 2; OnActivityCreated(null); break;
                case 2: BeforeStart(); OnStart(); FState = 3; break;
                default: OnResume(); FState = 4; break;
            }
            _child?.DispatchState(FState);
        }
        while (FState > target)
        {
            _child?.DispatchState(FState - 1);
            switch (FState)
            {
                case 4: OnPause(); FState = 3; break;
                case 3: OnStop(); AfterStop(); FState = 2; break;
                case 2: OnDestroyView(); DestroyViewStep(); FState = 1; break;
                default: OnDestroy(); FState = 0; break;
            }
        }
    }

    internal virtual void CreateViewStep()
    {
        var container = ContainerId != 0 ? Manager!.FindContainer(ContainerId) : null;
        if (ContainerId != 0 && container == null) Device.Warn($"no view with id {ContainerId} for fragment {GetType().Name}");
        View = OnCreateView(LayoutInflater.From(Context), container, null);
        if (View == null) return;
        if (container != null && View.Parent == null) container.AddView(View);
        if (IsHidden) View.Visibility = ViewStates.Gone;
        OnViewCreated(View, null);
    }
    internal virtual void DestroyViewStep()
    {
        if (View?.Parent is ViewGroup g) g.RemoveView(View);
        View = null;
    }
    internal virtual void BeforeStart() { }
    internal virtual void AfterStop() { }
}

public class DialogFragment : Fragment, IDialogInterfaceOnDismissListener
{
    public const int StyleNormal = 0, StyleNoTitle = 1;
    private bool _dismissed;
    private bool _cancelable = true;
    public DialogFragment() { }
    public Dialog? Dialog { get; private set; }
    public bool ShowsDialog { get; set; } = true;
    public bool Cancelable { get => _cancelable; set { _cancelable = value; Dialog?.SetCancelable(value); } }
    /// <summary>
    /// This stub ignores the style and theme. In AndroidX they choose the theme, and whether a
    /// title is shown, when the default dialog is created.
    /// </summary>
    public void SetStyle(int style, int theme) { }
    public virtual Dialog OnCreateDialog(Bundle? savedInstanceState) => new(RequireContext());

    public virtual void Show(FragmentManager manager, string? tag) { _dismissed = false; manager.BeginTransaction().Add(this, tag).Commit(); }
    public virtual void Dismiss() => DismissInternal();
    public virtual void DismissAllowingStateLoss() => DismissInternal();
    private void DismissInternal()
    {
        if (_dismissed) return;
        _dismissed = true;
        Dialog?.Dismiss();
        if (Manager != null && !IsRemoving) Manager.BeginTransaction().Remove(this).CommitAllowingStateLoss();
    }
    public virtual void OnDismiss(IDialogInterface? dialog) { if (!_dismissed && FState > 0) DismissInternal(); }

    internal override void CreateViewStep()
    {
        if (!ShowsDialog) { base.CreateViewStep(); return; }
        Dialog = OnCreateDialog(null);
        Dialog.DisplayName = GetType().Name;
        Dialog.SetCancelable(_cancelable);
        Dialog.SetOnDismissListener(this);
        View = OnCreateView(LayoutInflater.From(Context), null, null);
        if (View == null) return;
        Dialog.SetContentView(View);
        OnViewCreated(View, null);
    }
    internal override void BeforeStart() { if (!_dismissed) Dialog?.Show(); }
    internal override void DestroyViewStep()
    {
        if (Dialog != null) { _dismissed = true; Dialog.Dismiss(); Dialog = null; }
        base.DestroyViewStep();
    }
}

public class FragmentActivity : Activity
{
    public FragmentActivity() { }
    protected FragmentActivity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    public FragmentManager SupportFragmentManager => Fragments ??= new FragmentManager(this, null) { State = FragmentManager.StateOf(this) };
}

public class FragmentManager : Java.Lang.Object
{
    internal readonly Context Host;
    internal readonly Fragment? Parent;
    internal readonly List<Fragment> Added = new();
    private readonly List<FragmentTransaction> _pending = new();
    private bool _posted;
    internal int State;

    internal FragmentManager(Context host, Fragment? parent) { Host = host; Parent = parent; }
    internal static int StateOf(Activity a) => a.State switch
    {
        LifeState.Created or LifeState.Stopped => 2, LifeState.Started or LifeState.Paused => 3, LifeState.Resumed => 4, _ => 0
    };

    public IList<Fragment> Fragments => Added.ToList();
    public bool IsDestroyed => (Host as Activity)?.IsDestroyed == true;
    public FragmentTransaction BeginTransaction() => new(this);
    /// <summary>
    /// Given a null tag, this stub returns the last added fragment that has no tag, whereas
    /// AndroidX returns null for a null tag.
    /// </summary>
    public Fragment? FindFragmentByTag(string? tag) => Added.LastOrDefault(f => f.Tag == tag);
    public Fragment? FindFragmentById(int id) => Added.LastOrDefault(f => f.ContainerId == id);

    public bool ExecutePendingTransactions()
    {
        var any = false;
        while (_pending.Count > 0)
        {
            var t = _pending[0];
            _pending.RemoveAt(0);
            Execute(t);
            any = true;
        }
        return any;
    }
    internal void Enqueue(FragmentTransaction t, bool now)
    {
        if (now) { Execute(t); return; }
        _pending.Add(t);
        if (_posted) return;
        _posted = true;
        Device.Post(() => { _posted = false; ExecutePendingTransactions(); });
    }

    private void Execute(FragmentTransaction t)
    {
        foreach (var (op, container, f, tag) in t.Ops)
            switch (op)
            {
                case "add": AddNow(f, container, tag); break;
                case "replace":
                    foreach (var old in Added.Where(a => a.ContainerId == container).ToList()) RemoveNow(old);
                    AddNow(f, container, tag); break;
                case "remove": if (Added.Contains(f)) RemoveNow(f); break;
                case "hide": SetHidden(f, true); break;
                case "show": SetHidden(f, false); break;
            }
    }

    private void AddNow(Fragment f, int container, string? tag)
    {
        if (Added.Contains(f)) throw new Java.Lang.IllegalStateException("Fragment already added: " + f.GetType().Name);
        f.Manager = this;
        f.ContainerId = container;
        f.Tag = tag ?? f.Tag;
        f.IsRemoving = false;
        Added.Add(f);
        f.MoveToState(State);
    }

    private void RemoveNow(Fragment f)
    {
        f.IsRemoving = true;
        f.MoveToState(0);
        Added.Remove(f);
        f.Manager = null;
    }

    private static void SetHidden(Fragment f, bool hidden)
    {
        if (f.IsHidden == hidden) return;
        f.IsHidden = hidden;
        if (f.View != null) f.View.Visibility = hidden ? ViewStates.Gone : ViewStates.Visible;
        f.OnHiddenChanged(hidden);
    }

    internal void DispatchState(int state)
    {
        State = state;
        ExecutePendingTransactions();
        var list = state >= 1 ? Added.ToList() : Added.AsEnumerable().Reverse().ToList();
        foreach (var f in list) f.MoveToState(state);
    }

    internal ViewGroup? FindContainer(int id)
    {
        var activity = Host as Activity;
        return (Parent?.View?.FindViewById(id) ?? activity?.Window.DecorView.FindViewById(id)
            ?? activity?.Dialogs.Select(d => d.Window!.DecorView.FindViewById(id)).FirstOrDefault(v => v != null)) as ViewGroup;
    }
}

public class FragmentTransaction : Java.Lang.Object
{
    private readonly FragmentManager _fm;
    private bool _committed;
    internal readonly List<(string Op, int Container, Fragment F, string? Tag)> Ops = new();
    internal FragmentTransaction(FragmentManager fm) { _fm = fm; }
    private FragmentTransaction Op(string op, int container, Fragment f, string? tag) { Ops.Add((op, container, f, tag)); return this; }
    public FragmentTransaction Add(int containerViewId, Fragment fragment) => Op("add", containerViewId, fragment, null);
    public FragmentTransaction Add(int containerViewId, Fragment fragment, string? tag) => Op("add", containerViewId, fragment, tag);
    public FragmentTransaction Add(Fragment fragment, string? tag) => Op("add", 0, fragment, tag);
    public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Op("replace", containerViewId, fragment, null);
    public FragmentTransaction Replace(int containerViewId, Fragment fragment, string? tag) => Op("replace", containerViewId, fragment, tag);
    public FragmentTransaction Remove(Fragment fragment) => Op("remove", 0, fragment, null);
    public FragmentTransaction Hide(Fragment fragment) => Op("hide", 0, fragment, null);
    public FragmentTransaction Show(Fragment fragment) => Op("show", 0, fragment, null);
    /// <summary>
    /// This stub records nothing on a back stack, so Back never reverses the transaction, unlike
    /// AndroidX.
    /// </summary>
    public FragmentTransaction AddToBackStack(string? name) => this;
    public FragmentTransaction SetReorderingAllowed(bool reorderingAllowed) => this;
    /// <summary>
    /// This stub drops the custom animations. AndroidX plays them on the fragments' views as they
    /// enter and exit.
    /// </summary>
    public FragmentTransaction SetCustomAnimations(int enter, int exit) => this;
    /// <summary>
    /// This stub always returns 0, while AndroidX returns the back stack entry id, or a negative
    /// number when AddToBackStack was not called. There is also no check for state already being
    /// saved, so Commit and CommitAllowingStateLoss behave the same here.
    /// </summary>
    public int Commit() { Run(false); return 0; }
    public int CommitAllowingStateLoss() => Commit();
    public void CommitNow() => Run(true);
    public void CommitNowAllowingStateLoss() => Run(true);
    private void Run(bool now)
    {
        if (_committed) throw new Java.Lang.IllegalStateException("commit already called");
        _committed = true;
        if (_fm.IsDestroyed) { Device.Warn("fragment transaction committed after the activity was destroyed"); return; }
        // AndroidX throws when CommitNow is called off the main thread, whereas this stub hands
        // the transaction to the UI thread instead.
        if (now && !Device.IsUiThread) { Device.Invoke(() => _fm.Enqueue(this, true)); return; }
        _fm.Enqueue(this, now);
    }
}

// Puts the fragment for each page into the pager (container = the pager's id).
public abstract class FragmentStatePagerAdapter : PagerAdapter
{
    public const int BehaviorSetUserVisibleHint = 0, BehaviorResumeOnlyCurrentFragment = 1;
    private readonly FragmentManager _fm;
    private readonly Dictionary<int, Fragment> _fragments = new();
    private FragmentTransaction? _current;
    protected FragmentStatePagerAdapter(FragmentManager fm) : this(fm, BehaviorSetUserVisibleHint) { }
    /// <summary>
    /// This stub ignores the behavior argument, so every page fragment is resumed along with its
    /// host. In AndroidX, BehaviorResumeOnlyCurrentFragment keeps pages other than the current one
    /// at started.
    /// </summary>
    protected FragmentStatePagerAdapter(FragmentManager fm, int behavior) { _fm = fm; }
    public abstract Fragment GetItem(int position);
    public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
    {
        if (_fragments.TryGetValue(position, out var existing)) return existing;
        var f = GetItem(position);
        _fragments[position] = f;
        if (container.Id == -1) { container.Id = View.GenerateViewId(); Device.Warn($"a ViewPager with an adapter needs a view id ({container.GetType().Name})"); }
        (_current ??= _fm.BeginTransaction()).Add(container.Id, f);
        return f;
    }
    public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
    {
        _fragments.Remove(position);
        if (@object is Fragment f) (_current ??= _fm.BeginTransaction()).Remove(f);
    }
    public override void FinishUpdate(ViewGroup container)
    {
        var t = _current;
        _current = null;
        t?.CommitNowAllowingStateLoss();
    }
    public override bool IsViewFromObject(View view, Java.Lang.Object @object) => (@object as Fragment)?.View == view;
}
