// Stand-in for MvvmCross on Android: the setup registry, presentation attributes, MvxActivity,
// the caching pager adapter, and the presenter that opens the activity, tab fragment or dialog of
// a view model on the phone.
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using Freed.Android.Base.Mvx.Dialogs;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Base.Mvx.Lifecycle;
using Google.Android.Material.Tabs;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Phone;

namespace MvvmCross.Views
{
    /// <summary>
    /// A view with its view model.
    /// </summary>
    public interface IMvxView
    {
        IMvxViewModel ViewModel { get; set; }
    }
}

namespace MvvmCross.Core
{
    public static class MvxSetupExtensions
    {
        /// <summary>
        /// Records the setup type and the assemblies whose views the presenter finds.
        /// </summary>
        public static void RegisterSetupType<TSetup>(this object platformApplication, params Assembly[] assemblies) =>
            MvxSetupSingleton.Register(typeof(TSetup), assemblies);
    }

    internal static class MvxSetupSingleton
    {
        private static Type _setupType;
        private static Assembly[] _assemblies = [];
        private static IMvxApplication _app;
        private static bool _started;

        public static IReadOnlyList<Assembly> Assemblies => _assemblies;

        public static void Register(Type setupType, Assembly[] assemblies)
        {
            _setupType = setupType;
            _assemblies = assemblies;
            _app = null;
            _started = false;
        }

        /// <summary>
        /// Creates the app once, then starts it once.
        /// </summary>
        public static void EnsureStarted()
        {
            _app ??= ((ISetup)Activator.CreateInstance(_setupType)!).CreateAndInitializeApp();
            if (_started)
                return;
            _started = true;
            _app.Start();
        }
    }

    internal interface ISetup
    {
        IMvxApplication CreateAndInitializeApp();
    }
}

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    /// <summary>
    /// These attributes carry no properties, and the presenter here ignores them and picks a view
    /// by its base class. MvvmCross's versions carry settings such as host and resource ids, and
    /// its presenter is driven by them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxActivityPresentationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MvxDialogFragmentPresentationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MvxTabLayoutPresentationAttribute : Attribute
    {
    }
}

namespace MvvmCross.Platforms.Android.Views
{
    public class MvxActivity : FragmentActivity
    {
        internal const string ViewModelKey = "MvxViewModelKey";

        /// <summary>
        /// Where the answer to an activity started for a result goes.
        /// </summary>
        internal static Action<int, Result, Intent> ActivityResult { get; set; }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            ActivityResult?.Invoke(requestCode, resultCode, data);
            ActivityResult = null;
        }
        internal static readonly Dictionary<string, IMvxViewModel> Pending = new();

        internal static Intent CreateIntent(Context context, Type activityType, IMvxViewModel viewModel)
        {
            var key = Guid.NewGuid().ToString();
            lock (Pending)
                Pending[key] = viewModel;
            return new Intent(context, activityType).PutExtra(ViewModelKey, key);
        }
    }

    /// <summary>
    /// An activity bound to its view model: the presenter passes the view model through the
    /// starting intent; it hears when its view appears and goes.
    /// </summary>
    public class MvxActivity<TViewModel> : MvxActivity, IMvxView, IMvxBindingContextOwner where TViewModel : class, IMvxViewModel
    {
        public MvxActivity() => BindingContext = new MvxBindingContext();

        public TViewModel ViewModel { get; set; }

        IMvxViewModel IMvxView.ViewModel
        {
            get => ViewModel;
            set
            {
                ViewModel = (TViewModel)value;
                BindingContext.DataContext = value;
            }
        }

        public IMvxBindingContext BindingContext { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // An activity started without this extra, such as one recreated after the process
            // restarted, keeps a null view model here. MvvmCross rebuilds the view model from the
            // request stored in the intent.
            if (Intent?.GetStringExtra(ViewModelKey) is not { } key)
                return;
            lock (Pending)
                if (Pending.Remove(key, out var viewModel))
                    ((IMvxView)this).ViewModel = viewModel;
        }

        protected override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        protected override void OnPause()
        {
            base.OnPause();
            ViewModel?.ViewDisappeared();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroyed(IsFinishing);
        }
    }
}

namespace MvvmCross.Platforms.Android.Views.ViewPager
{
    public class MvxCachingFragmentInfo(Type fragmentType, MvxViewModelInstanceRequest request)
    {
        public Type FragmentType { get; } = fragmentType;

        public MvxViewModelRequest Request { get; } = request;

        internal IMvxViewModel ViewModel => request.ViewModelInstance;
    }

    /// <summary>
    /// The pages of a tab pager: one fragment per tab view model.
    /// </summary>
    public class MvxCachingFragmentStatePagerAdapter(FragmentManager fragmentManager) : FragmentStatePagerAdapter(fragmentManager)
    {
        public List<MvxCachingFragmentInfo> FragmentsInfo { get; } = new();

        public override int Count => FragmentsInfo.Count;

        public override Fragment GetItem(int position)
        {
            var info = FragmentsInfo[position];
            var fragment = (Fragment)Activator.CreateInstance(info.FragmentType)!;
            ((IMvxView)fragment).ViewModel = info.ViewModel;
            return fragment;
        }

        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position) =>
            new Java.Lang.String((FragmentsInfo[position].ViewModel as Freed.Core.ViewModels.ViewModel)?.Title ?? string.Empty);
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    /// <summary>
    /// Opens a view model's view: its activity, its tab page in the host's pager, or its dialog.
    /// Views are found by the view model type they are declared for.
    /// </summary>
    public class MvxAndroidViewPresenter : IMvxViewPresenter
    {
        private Dictionary<Type, Type> _views;

        private Type ViewFor(Type viewModelType)
        {
            _views ??= Core.MvxSetupSingleton.Assemblies.Append(typeof(MvxAndroidViewPresenter).Assembly)
                .SelectMany(a => a.GetTypes())
                .Where(t => !t.IsAbstract && typeof(IMvxView).IsAssignableFrom(t))
                .Select(t => (View: t, ViewModel: ViewModelTypeOf(t)))
                .Where(v => v.ViewModel != null)
                .GroupBy(v => v.ViewModel)
                .ToDictionary(g => g.Key, g => g.First().View);
            return _views.TryGetValue(viewModelType, out var view) ? view : null;
        }

        private static Type ViewModelTypeOf(Type view)
        {
            for (var type = view; type != null; type = type.BaseType)
                if (type.IsGenericType && type.GetGenericTypeDefinition() is var definition
                    && (definition == typeof(MvxActivity<>) || definition == typeof(BaseTabFragment<>) || definition == typeof(BaseDialogFragment<>)))
                    return type.GetGenericArguments()[0];
            return null;
        }

        public Task Show(MvxViewModelRequest request)
        {
            var viewModel = ((MvxViewModelInstanceRequest)request).ViewModelInstance;
            var viewType = ViewFor(request.ViewModelType);
            // When no view is found this only warns and returns. MvvmCross throws when it cannot
            // find a view for a view model.
            if (viewType == null)
            {
                Device.Warn("no view for " + request.ViewModelType.FullName);
                return Task.CompletedTask;
            }
            Device.Invoke(() =>
            {
                if (typeof(DialogFragment).IsAssignableFrom(viewType))
                    ShowDialog(viewType, viewModel);
                else if (typeof(Fragment).IsAssignableFrom(viewType))
                    ShowTab(viewType, (MvxViewModelInstanceRequest)request);
                else
                    ShowActivity(viewType, viewModel, request.PresentationValues.ContainsKey("ClearStack"));
            });
            return Task.CompletedTask;
        }

        private static void ShowActivity(Type viewType, IMvxViewModel viewModel, bool clearStack)
        {
            // The launcher activity is already showing and waits for its view model.
            if (Device.Top is IMvxView { ViewModel: null } waiting && waiting.GetType() == viewType)
            {
                waiting.ViewModel = viewModel;
                viewModel.ViewAppeared();
                return;
            }
            var context = (Context)Device.Top ?? Application.Context;
            var intent = MvxActivity.CreateIntent(context, viewType, viewModel);
            if (clearStack)
                intent.AddFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
            if (Device.Top == null)
                Device.Start(viewType, intent);
            else
                context.StartActivity(intent);
        }

        private static void ShowDialog(Type viewType, IMvxViewModel viewModel)
        {
            var fragment = (DialogFragment)Activator.CreateInstance(viewType)!;
            ((IMvxView)fragment).ViewModel = viewModel;
            fragment.Show(((FragmentActivity)Device.Top!).SupportFragmentManager, viewType.Name);
        }

        /// <summary>
        /// Adds a page to the pager of the host named by the fragment; the tab layout follows the
        /// pager.
        /// </summary>
        private static void ShowTab(Type viewType, MvxViewModelInstanceRequest request)
        {
            var tab = (IMvxTabFragment)Activator.CreateInstance(viewType)!;
            var host = tab.FragmentHostViewType is { } hostType ? LiveFragments().FirstOrDefault(hostType.IsInstanceOfType) : null;
            var activity = Device.Activities.LastOrDefault(a => (a as IMvxView)?.ViewModel?.GetType() == tab.ActivityHostViewModelType) as FragmentActivity
                ?? throw new InvalidOperationException($"No activity hosts {viewType.Name}");
            var hostView = host?.View ?? activity.Window.DecorView;
            var pager = hostView.FindViewById<ViewPager>(tab.ViewPagerResourceId.Id())
                ?? throw new InvalidOperationException($"No pager {tab.ViewPagerResourceId} for {viewType.Name}");
            if (pager.Adapter is not MvxCachingFragmentStatePagerAdapter adapter)
            {
                pager.Adapter = adapter = new MvxCachingFragmentStatePagerAdapter(host?.ChildFragmentManager ?? activity.SupportFragmentManager);
                hostView.FindViewById<TabLayout>(tab.TabLayoutResourceId.Id())?.SetupWithViewPager(pager);
            }
            adapter.FragmentsInfo.Add(new MvxCachingFragmentInfo(viewType, request));
            adapter.NotifyDataSetChanged();
        }

        private static IEnumerable<Fragment> LiveFragments() =>
            Device.Activities.OfType<FragmentActivity>().SelectMany(a => All(a.SupportFragmentManager));

        private static IEnumerable<Fragment> All(FragmentManager manager) =>
            manager.Fragments.SelectMany(f => All(f.ChildFragmentManager).Prepend(f));

        public Task Close(IMvxViewModel viewModel)
        {
            Device.Invoke(() =>
            {
                foreach (var activity in Device.Activities.Where(a => (a as IMvxView)?.ViewModel == viewModel))
                    activity.Finish();
                foreach (var dialog in LiveFragments().OfType<DialogFragment>().Where(f => (f as IMvxView)?.ViewModel == viewModel))
                    dialog.Dismiss();
            });
            return Task.CompletedTask;
        }

        /// <summary>
        /// A page hint makes the page of that view model the selected tab of its host and brings
        /// it to the front.
        /// </summary>
        public Task ChangePresentation(MvxPresentationHint hint)
        {
            if (hint is MvxPagePresentationHint page)
                Device.Invoke(() =>
                {
                    foreach (var pager in Device.Activities.SelectMany(a => Pagers(a.Window.DecorView)))
                        if (pager.Adapter is MvxCachingFragmentStatePagerAdapter adapter
                            && adapter.FragmentsInfo.FindIndex(f => f.Request.ViewModelType == page.ViewModel) is >= 0 and var index)
                        {
                            var tab = adapter.FragmentsInfo[index].ViewModel;
                            var group = tab.GetType().GetCustomAttribute<Freed.Core.Attributes.TabViewModelAttribute>(true)?.GroupName;
                            foreach (var host in MvvmCross.Mvx.IoCProvider.Resolve<Freed.Core.Services.IFreedNavigationService>()
                                         .GetViewModels<Freed.Core.ViewModels.Contracts.ITabViewModel>().Where(h => h.GroupName == group))
                                host.SelectedTab = tab;
                            pager.SetCurrentItem(index, true);
                        }
                });
            return Task.CompletedTask;
        }

        private static IEnumerable<ViewPager> Pagers(global::Android.Views.View view) =>
            (view as ViewPager is { } pager ? [pager] : Enumerable.Empty<ViewPager>())
            .Concat(view is global::Android.Views.ViewGroup group
                ? Enumerable.Range(0, group.ChildCount).SelectMany(i => Pagers(group.GetChildAt(i)))
                : []);
    }

    /// <summary>
    /// What a tab fragment tells the presenter about its host.
    /// </summary>
    internal interface IMvxTabFragment
    {
        string TabLayoutResourceId { get; }
        string ViewPagerResourceId { get; }
        Type ActivityHostViewModelType { get; }
        Type FragmentHostViewType { get; }
    }
}
