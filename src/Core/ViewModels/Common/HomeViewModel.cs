/*
 * Loads the user's account, the latest messages and the nearest station in parallel. It then
 * builds the list from the station card, a messages header and the messages. The greeting is a
 * bound property rather than a list item and updates through a property change. A later station
 * update comes through ClosesLocationUpdated, which rebuilds the list and tells the screen.
 * Tapping a message or the station switches tabs, and the station is handed to the stations tab
 * first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Presenters.Hints;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.ViewModels.Common
{
    /// <summary>
    /// The home tab: a greeting with the user's name, the points balance, the nearest station once
    /// a location is known, and the latest messages.
    /// </summary>
    [MainTabViewModel(0, "MainTabGroupName", TabIconName = "IconTab0", TabSelectedIconName = "IconTab0Selected")]
    internal class HomeViewModel(LoginService loginService, MessagesService messagesService, FuelingLocationService locationService, PointsHelper pointsHelper)
        : AppViewModel, IClosesLocationViewModel
    {
        /// <summary>
        /// Passed to the fetch and also used to cut the result, so at most three messages show even
        /// if more come back.
        /// </summary>
        private const int LatestMessages = 3;
        private string _displayName;
        private ClosesLocationListItem _closesLocation;
        private MessageResponse[] _messages = [];

        /*
            Properties
        */

        private LoginService LoginService { get; } = loginService;
        private MessagesService MessagesService { get; } = messagesService;
        private FuelingLocationService LocationService { get; } = locationService;

        public PointsHelper PointsHelper { get; } = pointsHelper;

        /// <summary>
        /// Set by the screen; run when the nearest station's card appears.
        /// </summary>
        public Action OnClosesLocationAdd { get; set; }

        public string DisplayName
        {
            get => _displayName;
            private set
            {
                _displayName = value;
                RaisePropertyChanged(nameof(DisplayName));
            }
        }

        public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.Batch;

        public override IEnumerable<IListItem> CreateSections()
        {
            // Until a station is known there is no card, and the list starts with the spacing.
            if (_closesLocation is not null)
                yield return _closesLocation;

            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new SubTitleListItem(T_Messages);

            foreach (var message in _messages)
                yield return message;
        }

        /*
            Methods
        */

        protected override async Task Load()
        {
            try
            {
                IsLoading = true;
                var meTask = LoginService.FetchMe(false);
                var messagesTask = MessagesService.FetchMessages(LatestMessages);
                var closesTask = LocationService.FetchClosesLocation(true);
                await Task.WhenAll(meTask, messagesTask, closesTask);

                // With no account the first name is null, and string.Format fills that placeholder
                // with nothing, e.g. "Hello {0}" becomes "Hello ".
                DisplayName = string.Format(T_Greeting, (await meTask)?.FirstName);
                // A null result becomes an empty array, so only the messages header shows.
                _messages = (await messagesTask)?.Take(LatestMessages).ToArray() ?? [];
                // A null station leaves any earlier card in place rather than clearing it.
                if (await closesTask is { } closesLocation)
                    _closesLocation = new ClosesLocationListItem(closesLocation);
            }
            finally
            {
                IsLoading = false;
            }
        }

        public void ClosesLocationUpdated(LocationResponse locationResponse)
        {
            _closesLocation = new ClosesLocationListItem(locationResponse);
            // The sections are rebuilt whole so the new card replaces the old one. The screen's
            // callback runs afterwards, so it sees the new list.
            Sections = ToObservableCollection(CreateSections());
            OnClosesLocationAdd?.Invoke();
        }

        /// <summary>
        /// A message opens the messages tab; the nearest station opens the stations tab on it.
        /// </summary>
        protected override void DoItemTapped(object obj)
        {
            base.DoItemTapped(obj);
            if (obj is MessageResponse)
                NavigationService.ChangePresentation(new MvxPagePresentationHint(typeof(Messages.ListViewModel)));
            else if (obj is ClosesLocationListItem closesLocation)
            {
                // The stations tab gets the station before the switch. When there is no such view
                // model, the call is skipped and the tab just opens.
                NavigationService.GetViewModel<Locations.OverviewViewModel>()?.ClosesLocationUpdated(closesLocation);
                NavigationService.ChangePresentation(new MvxPagePresentationHint(typeof(Locations.OverviewViewModel)));
            }
        }

        /*
            Public properties
        */

        public string T_Greeting { get; private set; }
        public string T_Messages { get; private set; }
    }
}
