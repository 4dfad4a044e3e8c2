// Stand-in for MvvmCross view models, requests, presentation hints and the view presenter that
// the platform side plugs in.
using System.ComponentModel;
using Microsoft.Maui.ApplicationModel;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel : INotifyPropertyChanged
    {
        void ViewAppeared();
        void ViewDisappeared();
        void ViewDestroyed(bool viewFinishing = true);
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public interface IMvxApplication
    {
        void Initialize();
        void Start();
    }

    public abstract class MvxViewModel : IMvxViewModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised on the UI thread, where the views listen.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            if (MainThread.IsMainThread)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            else
                MainThread.BeginInvokeOnMainThread(() => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }

        public virtual void ViewAppeared()
        {
        }

        public virtual void ViewDisappeared()
        {
        }

        public virtual void ViewDestroyed(bool viewFinishing = true)
        {
        }
    }

    public class MvxViewModelRequest
    {
        public MvxViewModelRequest(Type viewModelType) => ViewModelType = viewModelType;

        public Type ViewModelType { get; }

        /// <summary>
        /// How the view is to be shown, e.g. "ClearStack".
        /// </summary>
        public Dictionary<string, string> PresentationValues { get; } = new();
    }

    public class MvxViewModelInstanceRequest : MvxViewModelRequest
    {
        public MvxViewModelInstanceRequest(IMvxViewModel viewModel) : base(viewModel.GetType()) => ViewModelInstance = viewModel;

        public IMvxViewModel ViewModelInstance { get; }
    }
}

namespace MvvmCross.Presenters.Hints
{
    public class MvxPresentationHint
    {
    }

    public class MvxPagePresentationHint : MvxPresentationHint
    {
        public MvxPagePresentationHint(Type viewModel) => ViewModel = viewModel;

        public Type ViewModel { get; }
    }
}

namespace MvvmCross.Presenters
{
    /// <summary>
    /// Shows and closes the view of a view model; the platform registers one in the container.
    /// </summary>
    public interface IMvxViewPresenter
    {
        Task Show(MvxViewModelRequest request);
        Task Close(IMvxViewModel viewModel);
        Task ChangePresentation(MvxPresentationHint hint);
    }
}

namespace MvvmCross.Navigation
{
    internal static class Namespace
    {
    }
}
