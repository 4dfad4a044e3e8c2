/*
 * Wraps a country response as a list item, using the response id as item id and the translation
 * for the configured language as title.
 */
using System.Linq;
using Freed.Core.BL.List;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL.Contracts;
using TorbeZo.Core.SAL.Responses.CMS;

namespace TorbeZo.Core.BL.ListItems
{
    internal class CountryListItem : BaseListItem, IExtraTrackingInfo
    {
        public string TrackingInfo => "Country_" + Id;

        public CountryResponse CountryResponse { get; }
        public CountryListItem(CountryResponse countryResponse)
        {
            CountryResponse = countryResponse;
            Id = countryResponse.Id.ToString();
            // The first translation with a matching language code wins. The title is empty when
            // there are no translations or none matches.
            Title = countryResponse.Translations?.FirstOrDefault(i => i.LangIsoCode == CoreConfigAttribute.GetLanguageId())?.Value ?? string.Empty;
        }
    }
}
