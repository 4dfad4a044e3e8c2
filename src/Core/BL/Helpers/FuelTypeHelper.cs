/*
 * Pairs a fuel type response with its display price and an outage message; HasOutage is true
 * whenever the message is non-empty.
 */
using TorbeZo.Core.SAL.Responses.Locations;

namespace TorbeZo.Core.BL.Helpers
{
    internal class FuelTypeHelper(FuelTypeResponse response, string message, string price)
    {
        public FuelTypeResponse FuelType { get; } = response;

        public bool HasOutage => !string.IsNullOrEmpty(Message);

        public string Message { get; } = message;

        public string Price { get; } = price;
    }
}
