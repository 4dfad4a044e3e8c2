/*
 * A translation entity holding the value of one key in one language, usable as an ITranslation.
 */
using TorbeZo.Core.BL.Contracts;
using Freed.Core.BL.Contracts;
using Newtonsoft.Json;

namespace TorbeZo.Core.BL
{
    public class Translation : Entity, ITranslation
    {
        public string Key { get; set; }

        public string Value { get; set; }

        public string LanguageCode { get; set; }
    }
}
