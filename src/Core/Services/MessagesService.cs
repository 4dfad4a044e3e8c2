using System;
using System.Threading.Tasks;
using Freed.Core.Common;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.SAL.Responses.Collections;

namespace TorbeZo.Core.Services;

/// <summary>
/// The user's inbox: messages a page at a time, marking them read, and whether any is unread.
/// </summary>
internal class MessagesService
{
    private IMessageApi MessageApi { get; }

    public MessagesService(IMessageApi messageApi)
    {
        MessageApi = messageApi;
    }

    /// <summary>
    /// Raised after a message is marked read, so the unread badge can be refreshed.
    /// </summary>
    public event EventHandler MessageRead;

    /// <summary>
    /// Null when the first page fails.
    /// </summary>
    public async Task<PagedObservableCollection<MessageResponse>> FetchMessages(int pageSize)
    {
        var response = await FetchPage(1, pageSize);
        return response is null ? null : new PagedObservableCollection<MessageResponse>(response, page => FetchPage(page, pageSize));
    }

    private Task<IPaginationResponse> FetchPage(int pageNumber, int pageSize) =>
        MessageApi.FetchMessages(pageNumber, pageSize).ContinueWith(task => !task.IsCompletedSuccessfully || task.Result is null
            ? null
            : (IPaginationResponse)new PaginationResponse
            {
                ResultsPerPage = pageSize,
                TotalPages = task.Result.TotalPages,
                CurrentPage = pageNumber,
                Items = task.Result.Items ?? []
            });

    public Task<bool> HasUnreadMessages() => MessageApi.HasUnreadMessages();

    public async Task<bool> MarkAsRead(int id)
    {
        var read = await MessageApi.MarkAsRead(id);
        if (read)
            MessageRead?.Invoke(this, EventArgs.Empty);
        return read;
    }
}
