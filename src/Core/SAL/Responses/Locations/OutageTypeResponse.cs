/*
 * An outage type shown as a list item whose title joins the name and the description.
 */
using Freed.Core.BL.Contracts;
using Newtonsoft.Json;
using TorbeZo.Core.BL.Contracts;

namespace TorbeZo.Core.SAL.Responses.Locations
{
    internal class OutageTypeResponse : IListItem, IExtraTrackingInfo
    {
        [JsonProperty("title")]
        public string Name { get; set; }

        [JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
        public string? Description { get; set; }


        #region IListItem

        public string Id => string.Empty;
        /// <summary>
        /// Name "A" and description "B" give "A - B"; when Name is empty the separator is dropped,
        /// leaving only the description.
        /// </summary>
        public string Title => Name + (string.IsNullOrEmpty(Name) ? string.Empty : " - ") + Description;

        #endregion


        #region IExtraTrackingInfo

        /// <summary>
        /// Since Id is always empty, this is always "OutageType_".
        /// </summary>
        public string TrackingInfo => $"OutageType_{Id}";

        #endregion
    }
}
