/*
 * Shows the inbox and keeps an unread flag. DoLoadData fetches the first page of 20 messages and
 * then asks MessagesService whether any are unread. Every MessageRead event from that service asks
 * again, so the flag follows reads made on other screens.
 */
using System;
using System.Threading.Tasks;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.SAL.Responses.Account;

namespace TorbeZo.Core.ViewModels.Messages
{
    /// <summary>
    /// The inbox tab: the messages a page at a time, and whether any is still unread.
    /// </summary>
    [MainTabViewModel(4, "MainTabGroupName", TabIconName = "IconTab4", TabSelectedIconName = "IconTab4Selected")]
    internal class ListViewModel : ListViewModel<MessageResponse>
    {
        private const int PageSize = 20;
        private bool _hasUnreadMessages;

        public ListViewModel(MessagesService messagesService, ITokenHolder tokenHolder)
        {
            MessagesService = messagesService;
            TokenHolder = tokenHolder;
            // The handler is attached once, in the constructor, and refreshes only the flag, not
            // the list.
            MessagesService.MessageRead += async (_, _) => await UpdateUnreadMessages();
        }

        /*
            Properties
        */

        private MessagesService MessagesService { get; }
        private ITokenHolder TokenHolder { get; }

        public bool HasUnreadMessages
        {
            get => _hasUnreadMessages;
            private set
            {
                _hasUnreadMessages = value;
                RaisePropertyChanged(nameof(HasUnreadMessages));
            }
        }

        /*
            Methods
        */

        protected override Task Load() => DoLoadData();

        /// <summary>
        /// Without an account the tab asks to log in.
        /// </summary>
        protected override async Task DoLoadData()
        {
            if (!TokenHolder.IsLoggedIn)
            {
                ShowScreenNotification(NotLoggedInHelper.Instance.CreateNotice(T_NotLoggedInTitle, T_NotLoggedInBody));
                return;
            }

            await LoadItems(() => MessagesService.FetchMessages(PageSize));
            // Runs after the list has loaded. A logged-out user never reaches it, so the flag
            // keeps its last value.
            await UpdateUnreadMessages();
        }

        /// <summary>
        /// The flag comes from a separate service call, not from the loaded page.
        /// </summary>
        private async Task UpdateUnreadMessages() => HasUnreadMessages = await MessagesService.HasUnreadMessages();

        /*
            Public properties
        */

        public string T_NotLoggedInTitle { get; private set; }
        public string T_NotLoggedInBody { get; private set; }
    }
}
