/*
 * A CMS translation type that adds nothing to the base CMS fields.
 */
namespace TorbeZo.Core.SAL.Responses.CMS
{
    internal class TranslationTypeResponse : BaseCmsResponse
    {
    }
}
