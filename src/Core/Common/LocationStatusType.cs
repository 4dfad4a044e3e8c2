/*
 * Status values; None comes last with value 5, while the zero default is Open, not None.
 */
namespace TorbeZo.Core.Common;

public enum LocationStatusType
{
    Open,
    InMaintenance,
    InOutage,
    Planned,
    PartialOutage,
    None
}
