/*
 * Each constant's value is its own identifier through nameof, so MAIN_PAGER holds "MAIN_PAGER",
 * and renaming a constant also changes its string value.
 */
namespace TorbeZo.Android.Common;

public static class Constants
{
    public const string MAIN_PAGER = nameof(MAIN_PAGER);
    public const string MAIN_TABS = nameof(MAIN_TABS);

    public const string LOCATION_TABS = nameof(LOCATION_TABS);
    public const string LOCATION_PAGER = nameof(LOCATION_PAGER);

    public const string SHOP_TABS = nameof(SHOP_TABS);
    public const string SHOP_PAGER = nameof(SHOP_PAGER);
}
