/*
 * Common shape of CMS items: a numeric id, the JSON "key" read into Title, and per-language
 * translations.
 */
using Newtonsoft.Json;

namespace TorbeZo.Core.SAL.Responses.CMS
{
    internal class BaseCmsResponse : BaseResponse
    {
        [JsonProperty("id")]
        public int Id { get; set; }

        [JsonProperty("key")]
        public string Title { get; set; }

        [JsonProperty("translations")]
        public TranslationResponse[] Translations { get; set; }
    }
}
