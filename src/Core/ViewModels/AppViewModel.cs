/*
 * Provides base view models for screens built from list-item sections. AppViewModel keeps a
 * Sections collection, one optional screen notification for no-data or error states, and an
 * item-tap command that navigates according to the item's type. DoReloadData runs DoLoadData,
 * rebuilds Sections from CreateSections and removes the notification unless one was shown or kept
 * during that pass. DetailViewModel adds a single current entity set by Prepare. ListViewModel
 * adds an observable Items list and LoadItems, which fetches items and picks the matching
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core;
using Freed.Core.Attributes;
using Freed.Core.BL.Contracts;
using Freed.Core.BL.Sections;
using Freed.Core.Commands;
using Freed.Core.UI;
using Freed.Core.ViewModels;
using Freed.Core.ViewModels.Contracts;
using MvvmCross;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.Services;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Core.ViewModels
{
	public abstract class AppViewModel : ViewModel, ISectionViewModel
	{
		protected override bool RequireData => true;

		public virtual NavigationBarType NavigationBarType => NavigationBarType.Default;

		private System.Collections.ObjectModel.ObservableCollection<IListItem> _sections;
		/// <summary>
		/// The first "ViewModels" in the full name marks the cut, and every "ViewModel" left
		/// afterwards is removed. If the name has no "ViewModels", IndexOf returns -1 and the cut
		/// starts at character 10 instead.
		/// </summary>
		protected override string GenerateNeedsDisplayKey()
		{
			var typeName = GetType().FullName;
			if (!string.IsNullOrEmpty(typeName))
			{
				const string viewModels = "ViewModels";
				// For "TorbeZo.Core.ViewModels.Points.PointsViewModel", the text after
				// "ViewModels." gives "Points.PointsViewModel_Title", which becomes
				// "Points_Points_Title" before TranslateDutch.
				return TorbeZo.Core.Common.Extensions.TranslateDutch((typeName.Substring(typeName.IndexOf(viewModels) + viewModels.Length + 1) + "_Title").Replace('.', '_').Replace("ViewModel", string.Empty));
			}

			return base.GenerateNeedsDisplayKey();
		}

		protected override void LogNeedsDisplay(string key)
		{
			FirebaseService.LogScreen(this, key);
		}

		public virtual SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.BeforeData;
		/// <summary>
		/// HasSections is computed from this collection, so the setter raises change notifications
		/// for both.
		/// </summary>
		public virtual ObservableCollection<IListItem> Sections
		{
			get => _sections;
			set 
			{
				_sections = value;
				RaisePropertyChanged(nameof(Sections));
				RaisePropertyChanged(nameof(HasSections));
			}
		}
		/// <summary>
		/// A null collection counts the same as an empty one.
		/// </summary>
		public bool HasSections => Sections?.Any() ?? false;
		public virtual IEnumerable<IListItem> CreateSections() => null;

		protected virtual Task DoLoadData() => Task.CompletedTask;
		/// <summary>
		/// The flag is cleared first, so only a notification shown or kept during DoLoadData or
		/// section creation survives this pass; otherwise the earlier notification is hidden.
		/// </summary>
		protected virtual async Task DoReloadData(object arg = null)
		{
			ScreenNotificationSet = false;
			await DoLoadData();
			Sections = ToObservableCollection(CreateSections());
			if (!ScreenNotificationSet)
				HideScreenNotification();
		}

		public bool HasScreenNotification => ScreenNotification != null;
		protected bool ScreenNotificationSet { get; set; }

		private ScreenNotification _screenNotification;
		public ScreenNotification ScreenNotification
		{
			get => _screenNotification;
			set
			{
				_screenNotification = value;
				RaisePropertyChanged(nameof(ScreenNotification));
				RaisePropertyChanged(nameof(HasScreenNotification));
			}
		}

		/// <summary>
		/// An existing notification is never replaced. Setting the flag keeps it alive through
		/// DoReloadData. Otherwise the defaults are Title, T_NoData and NoDataImage.
		/// </summary>
		public void ShowNoData(string title = null, string body = null, FreedImage image = null)
		{
			if (HasScreenNotification)
			{
				ScreenNotificationSet = true;
				return;
			}

			ShowScreenNotification(new ScreenNotification(title ?? Title, body ?? T_NoData, image ?? NoDataImage));
		}

		/// <summary>
		/// Each overload calls the next: this one calls the title/body overload, which calls the
		/// image overload, which turns the flag into a command for the final overload.
		/// </summary>
		public void ShowError(bool showReload = false) => ShowError(null, null, showReload);
		public void ShowError(string title = null, string body = null, bool showReload = false) => ShowError(title, body, null, showReload);
		public void ShowError(string title = null, string body = null, FreedImage image = null, bool showReload = false)
        {
			// The reload command is named after the full type name plus "_ReloadError". It runs
			// DoReloadData and is labelled with T_Reload.
			var command = showReload ? new LoaderCommand(this.GetType().FullName + "_ReloadError", DoReloadData) { Text = T_Reload } : null;
			ShowError(title, body, image, command);
        }
		/// <summary>
		/// This follows the same keep-existing rule as ShowNoData, with T_Error and ErrorImage as
		/// defaults.
		/// </summary>
		public void ShowError(string title = null, string body = null, FreedImage image = null, LoaderCommand command = null)
		{
			if (HasScreenNotification)
			{
				ScreenNotificationSet = true;
				return;
			}

			ShowScreenNotification(new ScreenNotification(title ?? Title, body ?? T_Error, command, image ?? ErrorImage));
		}

		protected void ShowScreenNotification(ScreenNotification screenNotification)
		{
			ScreenNotificationSet = true;
			ScreenNotification = screenNotification;
		}

		public void HideScreenNotification()
		{
			ScreenNotification = null;
		}

		protected void TrackError(Exception exception)
		{
#pragma warning disable CA1416
			Modules.AppCenter?.TrackError(exception);
#pragma warning restore CA1416
		}

		#region Commands
		public virtual FreedCommand[] FooterCommands { get; }
		public FreedCommand C_ItemTapped { get; protected set; }

		protected override void CreateCommands()
		{
			base.CreateCommands();
			C_ItemTapped = new Command(GetType().FullName + "_ItemTapped", DoItemTapped);
		}
		/// <summary>
		/// A MenuItem with a ViewModelType navigates there; otherwise its Command runs, if it has
		/// one. Date-time and select items open view models built from the item. Any other object
		/// is ignored. Classes are not variant, so a SelectSectionItem with another type argument
		/// does not match.
		/// </summary>
		protected virtual void DoItemTapped(object obj)
		{
			if (obj is MenuItem menuItem)
			{
				if (menuItem.ViewModelType != null)
					Navigate(menuItem.ViewModelType);
				else
					menuItem.Command?.Execute();
			}
			else if (obj is DateTimeSectionItem dateTimeSectionItem)
			{
				NavigationService.Navigate(new DateTimeViewModel(dateTimeSectionItem));
			}
			else if (obj is SelectSectionItem<IListItem> selectSectionItem)
            {
				NavigationService.Navigate(new SelectViewModel(selectSectionItem));
			}
		}
		#endregion
		protected string GenerateHtml(string title, string body, bool center = false) => GenerateHtml("DetailTemplate.html", title, body, center);
		/// <summary>
		/// The template receives "align" set to "center" or to an empty string.
		/// </summary>
		protected string GenerateHtml(string templateName, string title, string body, bool center = false) => Mvx.IoCProvider.Resolve<Freed.Core.Services.Platform.IPlatformService>().GenerateHtml(templateName, title,
			body, new Dictionary<string, string> { { "align", center ? "center" : string.Empty } });

		protected virtual FreedImage NoDataImage => null;
		protected virtual FreedImage ErrorImage => null;

		public string T_NoData { get; set; }
		public string T_Error { get; set; }
		[Translate("Common_Reload")] public string T_Reload { get; set; }
	}

	/// <summary>
	/// Prepare stores the entity passed in. HasCurrentItem is raised with CurrentItem because it
	/// depends on it.
	/// </summary>
	public abstract class DetailViewModel<T> : AppViewModel, IDetailViewModel<T> where T : IEntity
	{
		private T _currentItem;
		public T CurrentItem
		{
			get => _currentItem;
			set
			{
				_currentItem = value;
				RaisePropertyChanged("CurrentItem");
				RaisePropertyChanged(nameof(HasCurrentItem));
			}
		}
		public bool HasCurrentItem => CurrentItem != null;
		public virtual void Prepare(T parameter) => CurrentItem = parameter;
	}

	public abstract class ListViewModel<T> : AppViewModel, IListViewModel<T> where T : IListItem
	{
		private ObservableCollection<T> _items;

		public virtual ObservableCollection<T> Items
		{
			get => _items;
			set
			{
				_items = value;
				RaisePropertyChanged("Items");
				RaisePropertyChanged("HasItems");
			}
		}
		public bool HasItems => Items?.Any() ?? false;
		/// <summary>
		/// The sequence is copied into a new collection, and the ObservableCollection constructor
		/// throws ArgumentNullException on a null sequence.
		/// </summary>
		public virtual void Prepare(IEnumerable<T> parameter) => Items = new ObservableCollection<T>(parameter);

		/// <summary>
		/// Shows the fetched items: an error with a reload button when the fetch failed (null), the
		/// no-data notice when there are none.
		/// </summary>
		protected async Task LoadItems<TItems>(Func<Task<TItems>> fetch) where TItems : ObservableCollection<T>
		{
			// The finally block clears IsLoading even when fetch throws, and the exception still
			// propagates. Items is assigned before the checks, so a null result also empties the
			// list. The reload button runs DoReloadData, so a retry fetches again only if the
			// subclass's DoLoadData does.
			try
			{
				IsLoading = true;
				Items = await fetch();
				if (Items is null)
					ShowError(showReload: true);
				else if (Items.Count == 0)
					ShowNoData();
				else
					HideScreenNotification();
			}
			finally
			{
				IsLoading = false;
			}
		}


		/// <summary>
		/// The explicit interface members expose the same list. The non-generic one yields null
		/// when Items is null.
		/// </summary>
		IEnumerable<T> IListViewModel<T>.Items => Items;
		IEnumerable<IListItem> IListViewModel.Items => Items?.Cast<IListItem>();
	}
}
