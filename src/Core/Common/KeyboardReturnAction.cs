/*
 * Two return-key choices; Done is 0, so it is the value when unset.
 */
namespace TorbeZo.Core.Common
{
    public enum KeyboardReturnAction
    {
        Done,
        Next
    }
}
