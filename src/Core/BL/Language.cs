/*
 * Holds a language entity whose Title is its name, read from the JSON field "language" when
 * deserialised.
 */
using TorbeZo.Core.BL.Contracts;
using Newtonsoft.Json;

namespace TorbeZo.Core.BL
{
    public class Language : Entity
    {
        [JsonProperty("language")]
        public string Name { get; set; }
        public string Code { get; set; }

        public override string Title { get => Name; }
    }
}
