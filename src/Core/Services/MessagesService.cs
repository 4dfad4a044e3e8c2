using System.Threading.Tasks;

namespace TorbeZo.Core.Services;

/// <summary>
/// The user's inbox.
/// </summary>
internal class MessagesService
{
    private IMessageApi MessageApi { get; }

    public MessagesService(IMessageApi messageApi)
    {
        MessageApi = messageApi;
    }

    public Task<bool> MarkAsRead(int id) => MessageApi.MarkAsRead(id);
}
