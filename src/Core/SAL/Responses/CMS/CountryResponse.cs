/*
 * A country CMS item that adds nothing to the base CMS fields.
 */
namespace TorbeZo.Core.SAL.Responses.CMS
{
    internal class CountryResponse : BaseCmsResponse
    {
    }
}
