/*
 * Adds a settable collapsed flag to a type that also exposes TrackingInfo.
 */
namespace TorbeZo.Core.BL.Contracts;

interface ICollapsable : IExtraTrackingInfo
{
    bool Collapsed { get; set; }
}
