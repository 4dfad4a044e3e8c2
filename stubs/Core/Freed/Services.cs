// Stand-in for Freed.Core's services: navigation over the platform's view presenter, dialogs,
// permission requests and HTML templates.
using global::Freed.Core.Commands;
using global::Freed.Core.Services.Events;
using global::Freed.Core.ViewModels;
using MvvmCross;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace Freed.Core.Services.Events
{
    public class PermissionRequestEventArgs(PermissionType type, PermissionType grantedType) : EventArgs
    {
        public PermissionType Type { get; } = type;

        public PermissionType GrantedType { get; } = grantedType;
    }

    public enum MediaPickType
    {
        Single,
        Multiple
    }

    public class PickedMedia(byte[] bytes)
    {
        public byte[] Bytes { get; } = bytes;
    }

    public class MediaInteractionPickedEventArgs(IEnumerable<PickedMedia> items) : EventArgs
    {
        public IEnumerable<PickedMedia> Items { get; } = items;
    }

    public class RequestPermissionEventArgs : EventArgs
    {
        public PermissionType PermissionTypes { get; set; }

        public Action<PermissionType> Callback { get; set; }
    }
}

namespace Freed.Core.Services
{
    public interface IFreedNavigationService
    {
        Task Navigate<TViewModel>(object bundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel;
        Task Navigate<TViewModel, TParameter>(TParameter parameter) where TViewModel : IMvxViewModel<TParameter>;
        Task Navigate(IMvxViewModel viewModel);
        Task Navigate(Type viewModelType);
        Task Close(IMvxViewModel viewModel = null);
        Task ChangePresentation(MvxPresentationHint hint);
        void ClearStackAndContinueWith(Func<Task> continuation);
        T GetViewModel<T>() where T : class, IMvxViewModel;
        IEnumerable<T> GetViewModels<T>() where T : class, IMvxViewModel;
    }

    public interface IDialogService
    {
        void RaiseDialog(string title, string body, params FreedCommand[] buttons);
    }

    public interface IInteractionsService
    {
        event EventHandler<PermissionRequestEventArgs> OnPermissionRequest;

        void RequestPermission(object sender, RequestPermissionEventArgs args);

        void PickMedia(string title, string message, string[] mimeTypes, MediaPickType type, Action<MediaInteractionPickedEventArgs> onPicked,
            bool allowCamera, bool allowDocuments, Action onCancelled, int maxItems, Action<Exception> onError);
    }

    /// <summary>
    /// Keeps the live view models in the order they were shown and asks the platform's presenter,
    /// when there is one, to show and close their views.
    /// </summary>
    public class NavigationService : IFreedNavigationService
    {
        private readonly List<IMvxViewModel> _live = new();
        private bool _clearStack;

        internal event Action<IMvxViewModel> Closed;

        private static IMvxViewPresenter Presenter =>
            MvvmCross.Mvx.IoCProvider.CanResolve<IMvxViewPresenter>() ? MvvmCross.Mvx.IoCProvider.Resolve<IMvxViewPresenter>() : null;

        public Task Navigate<TViewModel>(object bundle = null, CancellationToken cancellationToken = default) where TViewModel : IMvxViewModel =>
            Navigate(typeof(TViewModel));

        public Task Navigate<TViewModel, TParameter>(TParameter parameter) where TViewModel : IMvxViewModel<TParameter>
        {
            var viewModel = (TViewModel)MvvmCross.Mvx.IoCProvider.IoCConstruct(typeof(TViewModel));
            viewModel.Prepare(parameter);
            return Navigate(viewModel);
        }

        public Task Navigate(Type viewModelType) => Navigate((IMvxViewModel)MvvmCross.Mvx.IoCProvider.IoCConstruct(viewModelType));

        /// <summary>
        /// The view is shown first, then the view model starts loading.
        /// </summary>
        public async Task Navigate(IMvxViewModel viewModel)
        {
            lock (_live)
                _live.Add(viewModel);
            var request = new MvxViewModelInstanceRequest(viewModel);
            if (_clearStack)
            {
                _clearStack = false;
                request.PresentationValues["ClearStack"] = "true";
            }
            if (Presenter is { } presenter)
                await presenter.Show(request);
            if (viewModel is ViewModel freedViewModel)
                _ = freedViewModel.Start();
        }

        /// <summary>
        /// Without a view model the top one is closed.
        /// </summary>
        public async Task Close(IMvxViewModel viewModel = null)
        {
            lock (_live)
                viewModel ??= _live.LastOrDefault();
            if (viewModel == null)
                return;
            Forget(viewModel);
            if (Presenter is { } presenter)
                await presenter.Close(viewModel);
        }

        public Task ChangePresentation(MvxPresentationHint hint) => Presenter?.ChangePresentation(hint) ?? Task.CompletedTask;

        /// <summary>
        /// The next view shown replaces every view there is.
        /// </summary>
        public void ClearStackAndContinueWith(Func<Task> continuation) => Task.Run(async () =>
        {
            IMvxViewModel[] live;
            lock (_live)
                live = _live.ToArray();
            foreach (var viewModel in live)
                Forget(viewModel);
            _clearStack = true;
            await continuation();
        });

        public T GetViewModel<T>() where T : class, IMvxViewModel
        {
            lock (_live)
                return _live.OfType<T>().LastOrDefault();
        }

        public IEnumerable<T> GetViewModels<T>() where T : class, IMvxViewModel
        {
            lock (_live)
                return _live.OfType<T>().ToArray();
        }

        /// <summary>
        /// Called when a view model's view is gone.
        /// </summary>
        internal void Forget(IMvxViewModel viewModel)
        {
            bool removed;
            lock (_live)
                removed = _live.Remove(viewModel);
            if (removed)
                Closed?.Invoke(viewModel);
        }
    }

    /// <summary>
    /// Shows dialogs; with the app's DialogsShouldWaitForDialog a dialog waits until the open one
    /// is closed.
    /// </summary>
    public class DialogService : IDialogService
    {
        private readonly Queue<DialogViewModel> _waiting = new();
        private DialogViewModel _open;

        private static NavigationService Navigation => (NavigationService)MvvmCross.Mvx.IoCProvider.Resolve<IFreedNavigationService>();

        public void RaiseDialog(string title, string body, params FreedCommand[] buttons)
        {
            var dialog = new DialogViewModel(title, body, buttons);
            foreach (var button in buttons)
                button.Executed += _ => Navigation.Close(dialog);
            lock (_waiting)
            {
                if (_open != null && Attributes.CoreConfigurationAttribute.Current?.DialogsShouldWaitForDialog == true)
                {
                    _waiting.Enqueue(dialog);
                    return;
                }
            }
            Show(dialog);
        }

        private void Show(DialogViewModel dialog)
        {
            lock (_waiting)
                _open = dialog;
            Navigation.Closed += OnClosed;
            Navigation.Navigate(dialog);

            void OnClosed(IMvxViewModel closed)
            {
                if (closed != dialog)
                    return;
                Navigation.Closed -= OnClosed;
                DialogViewModel next = null;
                lock (_waiting)
                {
                    _open = null;
                    if (_waiting.Count > 0)
                        next = _waiting.Dequeue();
                }
                if (next != null)
                    Show(next);
            }
        }
    }

    /// <summary>
    /// Asks the phone for permissions; without a phone every permission is granted.
    /// </summary>
    public class InteractionsService : IInteractionsService
    {
        public static Func<PermissionType, Task<PermissionType>> PermissionHandler { get; set; }

        /// <summary>
        /// The phone's picker: gets the most files to pick and answers with their contents, or null
        /// when cancelled.
        /// </summary>
        public static Func<int, Task<byte[][]>> MediaPicker { get; set; }

        public event EventHandler<PermissionRequestEventArgs> OnPermissionRequest;

        /// <summary>
        /// The answer is published before the caller's callback runs, so listeners know it first.
        /// </summary>
        public async void RequestPermission(object sender, RequestPermissionEventArgs args)
        {
            var granted = PermissionHandler == null ? args.PermissionTypes : await PermissionHandler(args.PermissionTypes);
            OnPermissionRequest?.Invoke(sender, new PermissionRequestEventArgs(args.PermissionTypes, granted));
            args.Callback?.Invoke(granted);
        }

        /// <summary>
        /// Lets the user pick up to maxItems files; without a phone nothing can be picked.
        /// </summary>
        public async void PickMedia(string title, string message, string[] mimeTypes, MediaPickType type, Action<MediaInteractionPickedEventArgs> onPicked,
            bool allowCamera, bool allowDocuments, Action onCancelled, int maxItems, Action<Exception> onError)
        {
            try
            {
                var files = MediaPicker == null ? null : await MediaPicker(type == MediaPickType.Single ? 1 : maxItems);
                if (files == null)
                    onCancelled?.Invoke();
                else
                    onPicked(new MediaInteractionPickedEventArgs(files.Select(f => new PickedMedia(f))));
            }
            catch (Exception e)
            {
                onError?.Invoke(e);
            }
        }
    }
}

namespace Freed.Core.Services.Platform
{
    public interface IPlatformService
    {
        string GenerateHtml(string templateName, string title, string body, Dictionary<string, string> replacements);
    }

    /// <summary>
    /// Fills an HTML template of the app's Assets folder: {title}, {body} and one {key} per
    /// replacement.
    /// </summary>
    public class PlatformService : IPlatformService
    {
        public string GenerateHtml(string templateName, string title, string body, Dictionary<string, string> replacements)
        {
            var path = Path.Combine(AppContext.BaseDirectory, "Assets", templateName);
            var html = File.Exists(path) ? File.ReadAllText(path) : "{body}";
            foreach (var replacement in replacements.Append(new("title", title)).Append(new("body", body)))
                html = html.Replace("{" + replacement.Key + "}", replacement.Value);
            return html;
        }
    }
}
