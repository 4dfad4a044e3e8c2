/*
 * Plain container for five fields: type, title, numeric status, detail and instance. Nullable
 * checks are off, so unset strings are simply null.
 */
namespace TorbeZo.Core.SAL.Responses.Account;

#nullable disable
internal class UnauthorizedResponse
{
    public string Type { get; set; }

    public string Title { get; set; }

    public int Status { get; set; }

    public string Detail { get; set; }

    public string Instance { get; set; }
}
