// Stand-in for Freed.Core's list items, section (form field) items, commands, collections and
// UI value types.
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using global::Freed.Core.BL.Contracts;
using global::Freed.Core.Commands;
using Microsoft.Maui.ApplicationModel;

namespace Freed.Core.BL.Contracts
{
    public interface IEntity
    {
    }

    public interface IListItem
    {
        string Id { get; }

        string Title { get; }
    }

    public interface ITranslation
    {
        string Key { get; }

        string Value { get; }

        string LanguageCode { get; }
    }
}

namespace Freed.Core.BL
{
    public class Location(double lat, double lon)
    {
        public double Lat { get; } = lat;

        public double Lon { get; } = lon;
    }

    /// <summary>
    /// Settings synced from the CMS.
    /// </summary>
    public class AppSettings : IEntity
    {
    }
}

namespace Freed.Core.BL.List
{
    public abstract class BaseListItem : IListItem, INotifyPropertyChanged
    {
        private string _title;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }

        public virtual string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        protected void RaisePropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}

namespace Freed.Core.BL.Sections.Contracts
{
    using global::Freed.Core.BL.List;

    /// <summary>
    /// A form field: a value with a default, validation, an error text and a save step that
    /// writes the value into a model.
    /// </summary>
    public abstract class BaseSectionItem : BaseListItem, IDisposable
    {
        private string _errorText;
        private bool _isEnabled = true;
        private string _placeholder;

        protected BaseSectionItem()
        {
            Command = new FreedCommand(_ => Reset());
        }

        public string ErrorText
        {
            get => _errorText;
            set
            {
                _errorText = value;
                RaisePropertyChanged(nameof(ErrorText));
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(nameof(IsEnabled));
            }
        }

        public string Placeholder
        {
            get => _placeholder;
            set
            {
                _placeholder = value;
                RaisePropertyChanged(nameof(Placeholder));
            }
        }

        /// <summary>
        /// Clears the field back to its default.
        /// </summary>
        public FreedCommand Command { get; set; }

        public Action<BaseSectionItem, object> OnSave { get; set; }

        public Func<BaseSectionItem, bool> ValidateFunction { get; set; }

        public bool IsRequired { get; set; }

        internal virtual object BoxedValue => null;

        public T GetValue<T>() => BoxedValue is T value ? value : default;

        public virtual bool Validate() => ValidateFunction?.Invoke(this) ?? (!IsRequired || BoxedValue is not (null or ""));

        public virtual void Reset()
        {
        }

        public virtual void ApplyValueAsDefault()
        {
        }

        public virtual void Dispose()
        {
            OnSave = null;
            ValidateFunction = null;
        }
    }

    public class BaseSectionItem<T> : BaseSectionItem
    {
        private T _value;
        private T _defaultValue;

        public virtual T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value))
                    return;
                _value = value;
                RaisePropertyChanged(nameof(Value));
                RaisePropertyChanged(nameof(DisplayValue));
                OnValueChanged?.Invoke(this, value);
            }
        }

        public virtual string DisplayValue => Value is IListItem item ? item.Title : Value?.ToString();

        public Action<BaseSectionItem, T> OnValueChanged { get; set; }

        internal override object BoxedValue => Value;

        public override void Reset() => Value = _defaultValue;

        public override void ApplyValueAsDefault() => _defaultValue = Value;

        public override void Dispose()
        {
            base.Dispose();
            OnValueChanged = null;
        }
    }
}

namespace Freed.Core.BL.Sections
{
    using global::Freed.Core.BL.Sections.Contracts;

    public class InputSectionItem : BaseSectionItem<string>
    {
        public bool CanShowError { get; set; } = true;

        public KeyboardType KeyboardType { get; set; }

        public bool SecureInput { get; set; }

        public override bool Validate()
        {
            var valid = base.Validate();
            if (CanShowError)
                ErrorText = valid ? string.Empty : GetErrorMessage();
            return valid;
        }

        protected virtual string GetErrorMessage() => "ValidationError_Fieldrequired".Translate();
    }

    public class MultiLineSectionItem : InputSectionItem
    {
    }

    public class CheckboxSectionItem : BaseSectionItem<bool>
    {
    }

    public class RadioSectionItem : BaseSectionItem<bool>
    {
        public RadioSectionItem() => Command = new FreedCommand(_ => Value = true);
    }

    public class SelectSectionItem<T> : BaseSectionItem<T>
    {
        public IEnumerable<T> ListItems { get; set; }
    }

    public class DateTimeSectionItem : BaseSectionItem<DateTime?>
    {
        public override string DisplayValue => Value?.ToString("dd-MM-yyyy");
    }

    public class ButtonSectionItem : BaseSectionItem
    {
    }
}

namespace Freed.Core.Commands
{
    /// <summary>
    /// A button's command: text, an enabled state the view shows, and the action.
    /// </summary>
    public class FreedCommand : ICommand, INotifyPropertyChanged
    {
        private string _text;

        protected Func<object, bool> _CanExecute;

        protected Action<object> _Execute;

        protected FreedCommand()
        {
        }

        public FreedCommand(Action<object> execute) => _Execute = execute;

        public FreedCommand(Func<object, bool> canExecute, Action<object> execute) : this(execute) => _CanExecute = canExecute;

        public event EventHandler CanExecuteChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised after the action has run; a dialog closes on it.
        /// </summary>
        internal event Action<FreedCommand> Executed;

        public string Text
        {
            get => _text;
            set
            {
                _text = value;
                NotifyPropertyChanged(nameof(Text));
            }
        }

        public bool CanExecuteResult => _CanExecute?.Invoke(null) ?? true;

        /// <summary>
        /// Also tells the views that the enabled state may have changed.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            var result = _CanExecute?.Invoke(parameter) ?? true;
            NotifyPropertyChanged(nameof(CanExecuteResult));
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
            return result;
        }

        public void Execute() => Execute(null);

        public void Execute(object parameter)
        {
            if (!(_CanExecute?.Invoke(parameter) ?? true))
                return;
            _Execute?.Invoke(parameter);
            Executed?.Invoke(this);
        }

        protected void NotifyPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    /// <summary>
    /// A dialog button that only closes the dialog.
    /// </summary>
    public class DialogCancelCommand : FreedCommand
    {
        public DialogCancelCommand() : base(_ => { }) => Text = "Common_Cancel".Translate();
    }
}

namespace Freed.Core.Common
{
    public interface IPaginationResponse
    {
        int TotalPages { get; set; }

        int CurrentPage { get; set; }

        int ResultsPerPage { get; set; }

        IEnumerable Items { get; set; }
    }

    public interface IPagedObservableCollection
    {
        int CurrentPage { get; }

        IPaginationResponse StartResponse { get; }

        FreedCommand C_LoadMore { get; }
    }

    public class FreedObservableCollection<T> : ObservableCollection<T>
    {
        public FreedObservableCollection()
        {
        }

        public FreedObservableCollection(IEnumerable<T> items) : base(items)
        {
        }

        public void InsertRange(IEnumerable<T> items, int index)
        {
            foreach (var item in items)
                InsertItem(index++, item);
        }
    }

    /// <summary>
    /// A list that starts with the first page and appends the next page on C_LoadMore until the
    /// last page is reached or a page fails.
    /// </summary>
    public class PagedObservableCollection<T> : FreedObservableCollection<T>, IPagedObservableCollection
    {
        private readonly Func<int, Task<IPaginationResponse>> _loadPage;
        private Task _loading;

        public PagedObservableCollection(IPaginationResponse firstPage, Func<int, Task<IPaginationResponse>> loadPage)
            : base(firstPage.Items?.Cast<T>() ?? [])
        {
            StartResponse = firstPage;
            CurrentPage = firstPage.CurrentPage;
            _loadPage = loadPage;
            C_LoadMore = new FreedCommand(_ => LoadMore());
        }

        public int CurrentPage { get; private set; }

        public IPaginationResponse StartResponse { get; }

        public FreedCommand C_LoadMore { get; }

        public bool HasMore => CurrentPage < StartResponse.TotalPages;

        public Task LoadMore()
        {
            lock (_loadPage)
                return _loading is { IsCompleted: false } ? _loading : _loading = DoLoadMore();
        }

        private async Task DoLoadMore()
        {
            if (!HasMore)
                return;
            var page = await _loadPage(CurrentPage + 1);
            if (page == null)
                return;
            CurrentPage = page.CurrentPage;
            var items = page.Items?.Cast<T>().ToArray() ?? [];
            await MainThread.InvokeOnMainThreadAsync(() =>
            {
                foreach (var item in items)
                    Add(item);
            });
        }
    }

    public static class TabExtensions
    {
        /// <summary>
        /// Makes the tab of the attribute the selected one of its host.
        /// </summary>
        public static void TabSwitched(this global::Freed.Core.ViewModels.Contracts.ITabViewModel host, global::Freed.Core.Attributes.TabViewModelAttribute attribute)
        {
            host.SelectedTab = attribute?.ViewModel;
            host.OnTabSwitched(attribute);
        }
    }
}

namespace Freed.Core.Extensions
{
    public static class CollectionExtensions
    {
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source) =>
            source == null ? null : new ObservableCollection<T>(source);
    }
}

namespace Freed.Core.UI
{
    /// <summary>
    /// A platform image asset, by name.
    /// </summary>
    public class FreedImage
    {
        private FreedImage(string name) => Name = name;

        public string Name { get; }

        public static FreedImage FromName(string assetName) => new(assetName);

        public override string ToString() => Name;
    }

    public class FreedColor
    {
        private FreedColor(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }

        public static FreedColor FromHex(string hex)
        {
            var value = Convert.ToInt32(hex.TrimStart('#'), 16);
            return new FreedColor((byte)(value >> 16), (byte)(value >> 8), (byte)value);
        }

        public override string ToString() => $"#{Red:X2}{Green:X2}{Blue:X2}";
    }
}
