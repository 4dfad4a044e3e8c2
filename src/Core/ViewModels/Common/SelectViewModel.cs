/*
 * Lets the user pick one entry from a select section item's list, optionally narrowed by that
 * item's search action. Loading shows the item's own list. When an OGSelectSectionItem carries a
 * SearchAction, loading also turns search on and runs an initial search with empty text. Typing is
 * debounced before each search, and the result replaces the list or, when empty or failed, shows a
 * no-data notice. Tapping an entry writes it to the shared section item's Value and goes back.
 */
using System;
using System.Threading.Tasks;
using Freed.Core.BL.Contracts;
using Freed.Core.BL.Sections;
using Freed.Core.Common;
using Freed.Core.Extensions;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.ViewModels.Common
{
    using Freed.Core.Interactions;
    using TorbeZo.Core.BL.Helpers;
    using TorbeZo.Core.BL.SectionItems;
    using TorbeZo.Core.Services;
    using System.Collections.ObjectModel;

    public class SelectViewModel : ListViewModel<IListItem>
    {
        private string _searchInput;
        private bool _showSearch;

        public SelectViewModel(SelectSectionItem<IListItem> selectSectionItem) => SelectSectionItem = selectSectionItem;

        public string SearchInput
        {
            get => _searchInput;
            set
            {
                // Debounce: each set stores the text, waits 750 ms, and goes on only if no newer
                // text arrived. Typing a, then ab within that time, drops the a search and keeps
                // ab. The field is written on a pool thread, and no change notification is raised
                // here.
                Task.Run(async () =>
                {
                    _searchInput = value;
                    await Task.Delay(750);
                    if(value != _searchInput)
                    {
                        return;
                    }
                    if(!string.IsNullOrEmpty(_searchInput))
                    {
                        // Only non-empty searches are logged.
                        FirebaseService.LogSearch(_searchInput);
                    }
                    await DoLoadData();
                });
            }
        }

        public bool ShowSearch
        {
            get => _showSearch;
            set { _showSearch = value; RaisePropertyChanged(nameof(ShowSearch)); }
        }

        public SelectSectionItem<IListItem> SelectSectionItem { get; }

        protected override async Task Load()
        {
            // A null ListItems leaves Items null.
            Items = SelectSectionItem.ListItems?.ToObservableCollection();
            var searchLoad = Task.CompletedTask;
            if(SelectSectionItem is OGSelectSectionItem ogSelectSectionItem && ogSelectSectionItem.SearchAction != null)
            {
                ShowSearch = true;
                searchLoad = DoLoadData();
            }
            try
            {
                IsLoading = true;
                // Both loads are awaited together, so the base load and the initial search run at
                // the same time.
                await Task.WhenAll(base.Load(), searchLoad);
            }
            finally
            {
                IsLoading = false;
            }
        }
        protected override async Task DoLoadData()
        {
            try
            {
                IsLoading = true;
                if(SelectSectionItem is not OGSelectSectionItem ogSelectSectionItem || ogSelectSectionItem.SearchAction == null)
                {
                    // Returning here still passes through finally, which clears IsLoading.
                    return;
                }
                // A null SearchInput is sent as empty text.
                await ogSelectSectionItem.SearchAction.Invoke(SearchInput ?? string.Empty).ContinueWith(task =>
                {
                    // Faulted, cancelled, null or empty results all end in an empty list plus the
                    // no-data notice.
                    if(!task.IsCompletedSuccessfully || task.Result == null || task.Result.Count == 0)
                    {
                        // The continuation runs off the UI thread, so Items is set on the main
                        // thread.
                        MainThread.BeginInvokeOnMainThread(() => Items = new ObservableCollection<IListItem>());
                        ShowScreenNotification(new ScreenNotification(noDataTitle: T_Nodata_Title, noDataBody: T_Nodata_Body, icon: null));
                        return;
                    }
                    HideScreenNotification();
                    MainThread.BeginInvokeOnMainThread(() => Items = task.Result);
                });
            }
            finally
            {
                IsLoading = false;
            }
        }

        protected override void DoItemTapped(object obj)
        {
            base.DoItemTapped(obj);
            if(obj is not IListItem item)
            {
                return;
            }
            SelectSectionItem.Value = item;
            GoBack();
        }

        public string T_Nodata_Title { get; private set; }

        public string T_Nodata_Body { get; private set; }

        public string T_SearchPlaceholder { get; private set; }
    }
}
