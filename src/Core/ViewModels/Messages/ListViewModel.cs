using System;
using System.Threading.Tasks;
using TorbeZo.Core.SAL.Responses.Account;

namespace TorbeZo.Core.ViewModels.Messages
{
    /// <summary>
    /// The inbox tab: the messages a page at a time, and whether any is still unread.
    /// </summary>
    internal class ListViewModel : ListViewModel<MessageResponse>
    {
        private const int PageSize = 20;
        private bool _hasUnreadMessages;

        public ListViewModel(MessagesService messagesService)
        {
            MessagesService = messagesService;
            MessagesService.MessageRead += async (_, _) => await UpdateUnreadMessages();
        }

        /*
            Properties
        */

        private MessagesService MessagesService { get; }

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

        protected override async Task DoLoadData()
        {
            try
            {
                IsLoading = true;
                Items = await MessagesService.FetchMessages(PageSize);
                if (Items is null)
                    ShowError(showReload: true);
                else if (Items.Count == 0)
                    ShowNoData();
                await UpdateUnreadMessages();
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task UpdateUnreadMessages() => HasUnreadMessages = await MessagesService.HasUnreadMessages();
    }
}
