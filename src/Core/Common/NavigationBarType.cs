/*
 * Shown or hidden bar; Default is 0, so unset values mean Default.
 */
namespace TorbeZo.Core.Common
{
    public enum NavigationBarType
    {
        Default,
        Hidden
    }
}
