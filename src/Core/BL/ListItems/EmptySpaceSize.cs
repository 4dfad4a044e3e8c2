/*
 * Each member's numeric value matches the number in its name, so casting Size16 to int gives 16.
 */
using Freed.Core.BL.Contracts;
using TorbeZo.Core.BL.Contracts;

namespace TorbeZo.Core.BL.ListItems;

public enum EmptySpaceSize
{
    Size2  = 2,
    Size5  = 5,
    Size10 = 10,
    Size16 = 16,
    Size20 = 20,
    Size24 = 24,
    Size32 = 32,
    Size64 = 64
}
