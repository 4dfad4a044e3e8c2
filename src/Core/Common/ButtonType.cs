/*
 * Button styles; Default is 0, so an unset ButtonType value reads as Default.
 */
namespace TorbeZo.Core.Common
{
    public enum ButtonType
    {
        Default,
        DefaultSmall,
        Inverted,
        Clear,
        ClearBlackText,
        Underlined,
        UnderlinedWhite,
        Icon
    }
}
