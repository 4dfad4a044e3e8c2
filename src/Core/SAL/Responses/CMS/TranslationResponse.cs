/*
 * One translated value for a CMS item, keyed by the language ISO code.
 */
using Newtonsoft.Json;

namespace TorbeZo.Core.SAL.Responses.CMS
{
    internal class TranslationResponse : BaseResponse
    {
        [JsonProperty("langIsoCode")]
        public string LangIsoCode { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }
    }
}
