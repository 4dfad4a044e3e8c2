// Stand-in for Freed.Android's MvvmCross bases: the Android application and setup, the splash,
// tab fragments, dialog fragments, lists with view holders picked per item type, pager and page
// indicator, and the visibility converter.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Input;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using AndroidX.RecyclerView.Widget;
using global::Freed.Android.UI;
using global::Freed.Core;
using global::Freed.Core.Services;
using Microsoft.Maui.ApplicationModel;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Converters;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Phone;

namespace Freed.Android.Base.Mvx.Converters
{
    public class VisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, System.Globalization.CultureInfo culture) =>
            value ? ViewStates.Visible : ViewStates.Gone;
    }
}

namespace Freed.Android.Base.Mvx.Contracts
{
    public interface IFreedMvxBindable : IMvxBindingContextOwner
    {
        object DataContext { get; set; }
    }
}

namespace Freed.Android.Base.Mvx.Lifecycle
{
    /// <summary>
    /// The Android application: on create it registers the MvvmCross setup.
    /// </summary>
    public abstract class BaseApplication<TSetup, TApplication> : global::Android.App.Application
        where TSetup : BaseSetup<TApplication>
        where TApplication : class, IMvxApplication, new()
    {
        protected BaseApplication(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            RegisterSetup();
            LoadModules();
        }

        protected abstract void RegisterSetup();

        public virtual Task LoadModules() => Task.CompletedTask;
    }

    /// <summary>
    /// Makes the container, plugs the phone into the framework (presenter, main thread, browser,
    /// permission answers) and creates the app.
    /// </summary>
    public abstract class BaseSetup<TApplication> : ISetup where TApplication : class, IMvxApplication, new()
    {
        protected virtual IMvxApplication CreateApp(IMvxIoCProvider iocProvider) => new TApplication();

        IMvxApplication ISetup.CreateAndInitializeApp()
        {
            MvvmCross.Mvx.IoCProvider = new MvxIoCContainer();
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(new MvxAndroidViewPresenter());
            MainThread.Dispatcher = Device.Dispatcher;
            MainThread.IsMainThreadCheck = () => Device.IsUiThread;
            Browser.Opened = Device.ReportOpened;
            InteractionsService.PermissionHandler = RequestPermissions;
            InteractionsService.MediaPicker = PickMedia;
            var app = CreateApp(MvvmCross.Mvx.IoCProvider);
            app.Initialize();
            return app;
        }

        /// <summary>
        /// Asks the phone for files; the phone's answer comes back to the top activity.
        /// </summary>
        private static Task<byte[][]> PickMedia(int maxItems)
        {
            var picked = new TaskCompletionSource<byte[][]>();
            Device.Invoke(() =>
            {
                MvxActivity.ActivityResult = (_, result, data) =>
                {
                    var uris = data?.ClipData is { } clip
                        ? Enumerable.Range(0, clip.ItemCount).Select(i => clip.GetItemAt(i).Uri)
                        : data?.Data is { } uri ? [uri] : [];
                    picked.SetResult(result != Result.Ok ? null : uris.Take(maxItems).Select(u =>
                    {
                        using var stream = new MemoryStream();
                        Device.Top!.ContentResolver!.OpenInputStream(u)!.CopyTo(stream);
                        return stream.ToArray();
                    }).ToArray());
                };
                Device.Top!.StartActivityForResult(new Intent(Intent.ActionGetContent).SetType("image/*").PutExtra(Intent.ExtraAllowMultiple, maxItems > 1), 1);
            });
            return picked.Task;
        }

        private static Task<PermissionType> RequestPermissions(PermissionType types) => Task.FromResult(Device.Invoke(() =>
        {
            var asked = new Dictionary<PermissionType, string>
            {
                [PermissionType.Location] = global::Android.Manifest.Permission.AccessFineLocation,
                [PermissionType.Notifications] = global::Android.Manifest.Permission.PostNotifications
            }.Where(p => types.HasFlag(p.Key)).ToArray();
            Device.Top?.RequestPermissions(asked.Select(p => p.Value).ToArray(), 1);
            return asked.Where(p => Device.IsGranted(p.Value)).Aggregate(PermissionType.None, (all, p) => all | p.Key);
        }));
    }

    /// <summary>
    /// The launcher: shows its layout, then starts the app, whose start view model it shows.
    /// It leaves the stack once its view model has sent the user on and another screen covers it.
    /// </summary>
    public abstract class BaseSplash<TViewModel> : MvxActivity<TViewModel> where TViewModel : class, IMvxViewModel
    {
        protected abstract View InsetsLayout { get; }

        protected abstract void CreateUi();

        protected virtual int GetPaddingBottom(int navigationBarHeight, int keyboardHeight) => navigationBarHeight + keyboardHeight;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CreateUi();
            InsetsLayout?.SetPadding(0, 0, 0, GetPaddingBottom(0, 0));
            MvxSetupSingleton.EnsureStarted();
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (ViewModel is global::Freed.Core.ViewModels.SplashViewModel { HasNavigated: true })
                Finish();
        }
    }

    /// <summary>
    /// A page of a tab pager; the presenter finds the pager and tab layout by the ids named here,
    /// in the host fragment or else in the activity of the host view model.
    /// </summary>
    public abstract class BaseTabFragment<TViewModel> : Fragment, IMvxView, IMvxBindingContextOwner, IMvxTabFragment
        where TViewModel : class, IMvxViewModel
    {
        protected BaseTabFragment() => BindingContext = new MvxBindingContext();

        public TViewModel ViewModel { get; private set; }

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

        protected virtual string TabLayoutResourceId => null;

        protected virtual string ViewPagerResourceId => null;

        protected virtual Type ActivityHostViewModelType => null;

        protected virtual Type FragmentHostViewType => null;

        string IMvxTabFragment.TabLayoutResourceId => TabLayoutResourceId;
        string IMvxTabFragment.ViewPagerResourceId => ViewPagerResourceId;
        Type IMvxTabFragment.ActivityHostViewModelType => ActivityHostViewModelType;
        Type IMvxTabFragment.FragmentHostViewType => FragmentHostViewType;

        protected abstract void CreateView();

        protected virtual void Bind()
        {
        }

        public MvxFluentBindingDescriptionSet<BaseTabFragment<TViewModel>, TViewModel> CreateBindingSet() =>
            this.CreateBindingSet<BaseTabFragment<TViewModel>, TViewModel>();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) =>
            ViewBuilder.CreateView<FrameLayout>(Context!);

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            CreateView();
            Bind();
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        public override void OnPause()
        {
            base.OnPause();
            ViewModel?.ViewDisappeared();
        }

        /// <summary>
        /// A page the pager drops keeps its view model; only a closing activity ends it.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (Activity?.IsFinishing != false)
                ViewModel?.ViewDestroyed();
        }
    }
}

namespace Freed.Android.Base.Mvx.Dialogs
{
    /// <summary>
    /// A dialog bound to its view model; its content is built on a full-screen layout.
    /// </summary>
    public abstract class BaseDialogFragment<TViewModel> : DialogFragment, IMvxView, IMvxBindingContextOwner
        where TViewModel : class, IMvxViewModel
    {
        protected BaseDialogFragment() => BindingContext = new MvxBindingContext();

        public TViewModel ViewModel { get; private set; }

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

        protected abstract void CreateView(RelativeLayout view);

        public MvxFluentBindingDescriptionSet<BaseDialogFragment<TViewModel>, TViewModel> CreateBindingSet() =>
            this.CreateBindingSet<BaseDialogFragment<TViewModel>, TViewModel>();

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var root = ViewBuilder.CreateView<RelativeLayout>(Context!);
            CreateView(root);
            return root;
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppeared();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            ViewModel?.ViewDestroyed();
        }
    }
}

namespace Freed.Android.Lists.Mvx
{
    internal interface IViewHolder
    {
        void Update(object item, int position, int total);
    }

    /// <summary>
    /// A list row. Bind runs once, on the first item; each item becomes the binding's data.
    /// </summary>
    public abstract class BaseViewHolder<T> : RecyclerView.ViewHolder, IMvxBindingContextOwner, IViewHolder
    {
        private bool _bound;

        protected BaseViewHolder(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView) =>
            BindingContext = new MvxBindingContext();

        protected Context Context => ItemView.Context;

        public IMvxBindingContext BindingContext { get; set; }

        protected abstract void Bind();

        public virtual void Update(T data, int position, int total)
        {
            BindingContext.DataContext = data;
            if (_bound)
                return;
            _bound = true;
            Bind();
        }

        void IViewHolder.Update(object item, int position, int total) => Update((T)item, position, total);
    }

    /// <summary>
    /// A list over ItemsSource that follows its changes. Each item gets the holder of the selector
    /// for its exact type, else of the nearest base type or interface; a tap on a row runs
    /// ItemClick with the item.
    /// </summary>
    public class BaseRecyclerView : RecyclerView
    {
        private readonly List<(Type Holder, Type Item)> _selectors = new();
        private IEnumerable _itemsSource;
        private List<object> _items = new();

        public BaseRecyclerView(Context context) : base(context) => SetAdapter(new ItemsAdapter(this));

        public ICommand ItemClick { get; set; }

        public IMvxBindingContext BindingContext { get; set; }

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged old)
                    old.CollectionChanged -= OnCollectionChanged;
                _itemsSource = value;
                if (value is INotifyCollectionChanged changing)
                    changing.CollectionChanged += OnCollectionChanged;
                Reload();
            }
        }

        public void AddSelector(Type viewHolderType, Type itemType) => _selectors.Add((viewHolderType, itemType));

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Post(Reload);

        private void Reload()
        {
            _items = _itemsSource?.Cast<object>().ToList() ?? new();
            GetAdapter()!.NotifyDataSetChanged();
        }

        private int SelectorFor(object item)
        {
            var type = item.GetType();
            var exact = _selectors.FindIndex(s => s.Item == type);
            if (exact >= 0)
                return exact;
            var candidates = _selectors.Select((s, index) => (s.Item, Index: index)).Where(s => s.Item.IsAssignableFrom(type)).ToArray();
            return candidates.Length == 0 ? -1 : candidates.OrderBy(c => Distance(type, c.Item)).First().Index;
        }

        private static int Distance(Type type, Type ancestor)
        {
            var distance = 0;
            for (var t = type; t != null; t = t.BaseType, distance++)
                if (t == ancestor)
                    return distance;
            return int.MaxValue;
        }

        private sealed class ItemsAdapter(BaseRecyclerView list) : Adapter
        {
            public override int ItemCount => list._items.Count;

            public override int GetItemViewType(int position) => list.SelectorFor(list._items[position]);

            public override ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                if (viewType < 0)
                    throw new InvalidOperationException("No view for a list item");
                var itemView = new LinearLayout(list.Context) { LayoutParameters = new LayoutParams(ViewBuilder.Match, ViewBuilder.Wrap) };
                var holder = (ViewHolder)Activator.CreateInstance(list._selectors[viewType].Holder, itemView, list.BindingContext as IMvxAndroidBindingContext)!;
                itemView.Click += (_, _) =>
                {
                    var position = holder.BindingAdapterPosition;
                    if (position < 0 || position >= list._items.Count)
                        return;
                    var item = list._items[position];
                    if (list.ItemClick?.CanExecute(item) == true)
                        list.ItemClick.Execute(item);
                };
                return holder;
            }

            public override void OnBindViewHolder(ViewHolder holder, int position) =>
                ((IViewHolder)holder).Update(list._items[position], position, list._items.Count);
        }
    }

    /// <summary>
    /// The dots of a pager: one per page, the selected one drawn with SelectedCircle.
    /// </summary>
    public class BaseIndicatorView : LinearLayout
    {
        public BaseIndicatorView(Context context) : base(context)
        {
        }

        public virtual int Radius { get; set; } = 8;

        public virtual int Margin { get; set; } = 4;

        public GradientDrawable SelectedCircle { get; set; } = new();

        public GradientDrawable Circle { get; set; } = new();

        public void SetCount(int count)
        {
            RemoveAllViews();
            for (var i = 0; i < count; i++)
                AddView(ViewBuilder.CreateView<View>(Context, Radius).SetMargins(Margin, 0).SetBackground(Circle));
        }

        public void SetSelected(int index)
        {
            for (var i = 0; i < ChildCount; i++)
                GetChildAt(i)!.Background = i == index ? SelectedCircle : Circle;
        }
    }

    public class BaseViewPager : AndroidX.ViewPager.Widget.ViewPager
    {
        public BaseViewPager(Context context) : base(context)
        {
        }
    }
}

namespace Freed.Android.UI.Views.Text
{
    internal static class Namespace
    {
    }
}

namespace Freed.Android.Base.Mvx
{
    internal static class Namespace
    {
    }
}

namespace Freed.Android.Base.UI
{
    internal static class Namespace
    {
    }
}

namespace Freed.Android.Base.Utils
{
    internal static class Namespace
    {
    }
}
