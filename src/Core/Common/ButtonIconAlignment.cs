/*
 * Three icon placements; Left is 0, so an unset value reads as Left.
 */
namespace TorbeZo.Core.Common;

public enum ButtonIconAlignment
{
    Left,
    Right,
    Center
}
