/*
 * Exposes a single read-only TrackingInfo string for the types that implement it.
 */
namespace TorbeZo.Core.BL.Contracts
{
    public interface IExtraTrackingInfo
    {
        string TrackingInfo { get; }
    }
}
