/*
 * Wraps one station response as a list card. Its display properties read straight through to the
 * response, and its one command checks the user in at that station.
 */
using Freed.Core.BL.List;
using Freed.Core.UI;
using TorbeZo.Core.Commands;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.UI;

namespace TorbeZo.Core.BL.ListItems
{
    /// <summary>
    /// The nearest-station card; its button checks in at the station.
    /// </summary>
    internal class ClosesLocationListItem : BaseListItem
    {
        public ClosesLocationListItem(LocationResponse locationResponse)
        {
            LocationResponse = locationResponse;
            // Id is the station's id as a string, taken from LocationResponse.Id.
            Id = locationResponse.Id;
            Title = "Common_ClosestLocation".Translate();
            // The service is resolved when the button runs, not when the card is built. The
            // tracking key is this class's full name plus _CheckIn.
            Command = new LoaderCommand(GetType().FullName + "_CheckIn",
                _ => Mvx.IoCProvider.Resolve<FuelingLocationService>().CheckIn(locationResponse))
            {
                Text = "Common_CheckIn".Translate(),
                Icon = Images.IconCheckIn
            };
        }

        public LocationResponse LocationResponse { get; }

        public string Name => LocationResponse.Title;

        public string Address => LocationResponse.Address;

        public string ZipAndCity => LocationResponse.DisplayZipCodeAndCity;

        public FreedColor TitleColor => LocationResponse.TitleColor;

        public FreedCommand Command { get; }
    }
}
