/*
 * A vehicle type that also serves as a list item with an icon and a tracking label.
 */
using Freed.Core.BL.Contracts;
using Newtonsoft.Json;
using TorbeZo.Core.BL.Contracts;

namespace TorbeZo.Core.SAL.Responses.CMS
{
    internal class VehicleTypeResponse : BaseResponse, IExtraTrackingInfo, IIconListItem
    {
        /// <summary>
        /// Built from Id, so id 3 gives "VehicleType_3".
        /// </summary>
        public string TrackingInfo { get => $"VehicleType_{Id}"; }

        public int Id { get; set; }

        public required string Name { get; set; }

        [JsonProperty("url")]
        public string? IconUrl { get; set; }

        [JsonProperty("isSemiTruck")]
        public bool IsSemiTruck { get; set; }

        // IListItem
        public string Title => Name;
        /// <summary>
        /// The explicit implementation turns the int Id into the string the list item expects, so 3
        /// becomes "3".
        /// </summary>
        string? IListItem.Id => Id.ToString();
    }
}
