// Stand-in for Freed.Core's view-model bases and contracts: translations, commands and the load
// lifecycle the navigation service runs.
using System.Collections.ObjectModel;
using global::Freed.Core.Attributes;
using global::Freed.Core.BL.Contracts;
using global::Freed.Core.Commands;
using global::Freed.Core.Extensions;
using global::Freed.Core.Services;
using MvvmCross;
using MvvmCross.ViewModels;

namespace Freed.Core.ViewModels.Contracts
{
    public interface ISectionViewModel
    {
        ObservableCollection<IListItem> Sections { get; set; }

        SectionsLoadPosition SectionsLoadPosition { get; }

        IEnumerable<IListItem> CreateSections();
    }

    public interface ITabViewModel : IMvxViewModel
    {
        string GroupName { get; }

        IMvxViewModel SelectedTab { get; set; }

        void OnTabSwitched(TabViewModelAttribute selectedTabAttribute);
    }

    public interface IDetailViewModel<T> : IMvxViewModel<T> where T : IEntity
    {
    }

    public interface IListViewModel
    {
        IEnumerable<IListItem> Items { get; }
    }

    public interface IListViewModel<T> : IListViewModel where T : IListItem
    {
        new IEnumerable<T> Items { get; }
    }
}

namespace Freed.Core.ViewModels
{
    using global::Freed.Core.ViewModels.Contracts;

    public abstract class ViewModel : MvxViewModel, ITranslatable
    {
        private string _title;
        private bool _isLoading;

        /// <summary>
        /// Fills the T_ texts and the Title ("Area_Screen_Title"), then creates the commands.
        /// </summary>
        protected ViewModel()
        {
            this.SetTranslations();
            _title = StringHelper.TranslationKey(GetType(), "Title").Translate();
            CreateCommands();
        }

        public string Title
        {
            get => _title;
            protected set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        public bool IsLoading
        {
            get => _isLoading;
            protected set
            {
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public virtual bool CanGoBack { get; protected set; } = true;

        protected virtual bool RequireData => false;

        protected IFreedNavigationService NavigationService => MvvmCross.Mvx.IoCProvider.Resolve<IFreedNavigationService>();

        public FreedCommand C_Close { get; protected set; }

        public string T_Close { get; private set; }

        protected virtual Task Load() => Task.CompletedTask;

        protected virtual void CreateCommands() => C_Close = new FreedCommand(_ => GoBack()) { Text = T_Close };

        protected virtual string GenerateNeedsDisplayKey() => GetType().Name;

        protected virtual void LogNeedsDisplay(string key)
        {
        }

        protected T GetService<T>() where T : class => MvvmCross.Mvx.IoCProvider.Resolve<T>();

        protected Task Navigate(Type viewModelType) => NavigationService.Navigate(viewModelType);

        protected void GoBack() => NavigationService.Close(this);

        protected void RaiseDialog(string title, string body, params FreedCommand[] buttons) =>
            MvvmCross.Mvx.IoCProvider.Resolve<IDialogService>().RaiseDialog(title, body, buttons);

        protected static ObservableCollection<T> ToObservableCollection<T>(IEnumerable<T> items) => items.ToObservableCollection();

        public override void ViewAppeared() => LogNeedsDisplay(GenerateNeedsDisplayKey());

        public override void ViewDestroyed(bool viewFinishing = true) => (NavigationService as NavigationService)?.Forget(this);

        /// <summary>
        /// Builds the sections before or after Load as the screen asks; a failing load is reported,
        /// not thrown.
        /// </summary>
        internal async Task Start()
        {
            var sectionViewModel = this as ISectionViewModel;
            try
            {
                if (sectionViewModel?.SectionsLoadPosition == SectionsLoadPosition.BeforeData)
                    sectionViewModel.Sections = sectionViewModel.CreateSections().ToObservableCollection();
                await Load();
                if (sectionViewModel?.SectionsLoadPosition == SectionsLoadPosition.Batch)
                    sectionViewModel.Sections = sectionViewModel.CreateSections().ToObservableCollection();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine($"{GetType().Name} failed to load: {e}");
            }
        }
    }

    public abstract class SplashViewModel : ViewModel
    {
        /// <summary>
        /// Set once the splash has sent the user on; its screen then leaves the stack.
        /// </summary>
        public bool HasNavigated { get; private set; }

        protected new Task Navigate(Type viewModelType)
        {
            HasNavigated = true;
            return base.Navigate(viewModelType);
        }

        protected override Task Load()
        {
            DoNavigate();
            return Task.CompletedTask;
        }

        protected virtual void DoNavigate()
        {
        }
    }

    /// <summary>
    /// A message with buttons; a button closes it after running.
    /// </summary>
    public class DialogViewModel : ViewModel
    {
        public DialogViewModel(string title, string body, FreedCommand[] commands)
        {
            Title = title;
            Body = body;
            Commands = commands;
        }

        public string Body { get; }

        public FreedCommand[] Commands { get; }
    }
}
