/*
 * Reads and updates the user's message box through AuthGet and AuthPost. Messages are paged by
 * number and size, and the two bool methods turn a failed request into false instead of throwing.
 */
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Inputs;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.SAL.Responses.CMS;
using TorbeZo.Core.SAL.Responses.Collections;
using TorbeZo.Core.SAL.Responses.Locations;
using Freed.Core.RestApi.BL.Exceptions;
using Freed.Core.RestApi.SAL.Requests;
using Freed.Core.RestApi.SAL.Responses;
using Freed.Core.ApiBase.BL;
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Contracts;
namespace TorbeZo.Core.SAL.Implementations;

class MessageApi : BaseApi, IMessageApi
{
    public MessageApi(ITokenHolder tokenHolder, EnvironmentService environmentService) : base(tokenHolder, environmentService)
    {
    }

    /// <summary>
    /// The id is sent as a path segment, as in messagebox/messages/12.
    /// </summary>
    public async Task<MessageResponse> FetchMessage(int id)
    {
        return await AuthGet<MessageResponse>($"messagebox/messages/{id}");
    }

    public async Task<MessageCollectionSegment> FetchMessages(int pageNumber, int pageSize)
    {
        // pageNumber and pageSize are placed into the query unchanged.
        return await AuthGet<MessageCollectionSegment>($"messagebox/messages?pageNumber={pageNumber}&pageSize={pageSize}");
    }

    /// <summary>
    /// The server returns the unread count: 3 gives true, 0 gives false, and a failed request also
    /// gives false.
    /// </summary>
    public async Task<bool> HasUnreadMessages() => await AuthGet<SimpleResponse<int>>("messagebox/amountunread").ContinueWith(task => task.IsCompletedSuccessfully && task.Result.Data > 0);

    /// <summary>
    /// Only a faulted or cancelled request counts as failure; the response body is ignored.
    /// </summary>
    public async Task<bool> MarkAsRead(int id) => await AuthPost<BaseResponse>($"messagebox/messages/read/{id}").ContinueWith(task => task.IsCompletedSuccessfully);    
}
