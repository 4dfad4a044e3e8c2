/*
 * Message calls: paged fetching into a MessageCollectionSegment, fetching and marking a single
 * message by its int id, and a bool unread check.
 */
using Freed.Core.BL.Contracts;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.SAL.Responses.Collections;
using System.Threading.Tasks;

namespace TorbeZo.Core.SAL.Contracts;

interface IMessageApi
{
    Task<bool> MarkAsRead(int id);
    Task<MessageCollectionSegment> FetchMessages(int pageNumber, int pageSize);
    Task<MessageResponse> FetchMessage(int id);
    Task<bool> HasUnreadMessages();
}
