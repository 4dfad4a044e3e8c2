/*
 * Exposes named image assets as static properties, each calling FreedImage.FromName on every read.
 * In every case the string passed matches the property's own name, and that string is the only
 * link between a property and its image resource. Renaming a property leaves its lookup unchanged,
 * while renaming the string changes which resource is requested.
 */
using Freed.Core.UI;

namespace TorbeZo.Core.UI
{
    public static class Images
    {
        public static FreedImage IconBack => FreedImage.FromName("IconBack");
        public static FreedImage IconClose => FreedImage.FromName("IconClose");
        public static FreedImage IconCheck => FreedImage.FromName("IconCheck");
        /// <summary>
        /// Each chevron direction is its own named asset, so adding a direction means adding a
        /// resource and a property.
        /// </summary>
        public static FreedImage IconChevronDown => FreedImage.FromName("IconChevronDown");
        public static FreedImage IconChevronUp => FreedImage.FromName("IconChevronUp");
        public static FreedImage IconChevronRight => FreedImage.FromName("IconChevronRight");
        public static FreedImage IconAdd => FreedImage.FromName("IconAdd");
        public static FreedImage IconSubtract => FreedImage.FromName("IconSubtract");
        public static FreedImage IconOpenSettings => FreedImage.FromName("IconOpenSettings");
        public static FreedImage IconTruck => FreedImage.FromName("IconTruck");
        public static FreedImage IconSearch => FreedImage.FromName("IconSearch");
        public static FreedImage IconFilter => FreedImage.FromName("IconFilter");
        public static FreedImage IconCheckIn => FreedImage.FromName("IconCheckIn");
        /// <summary>
        /// IconHappyPoints and IconMenuHappyPoints further down are separate names, so the menu
        /// entry and other uses can show different images.
        /// </summary>
        public static FreedImage IconHappyPoints => FreedImage.FromName("IconHappyPoints");
        /// <summary>
        /// The four sort names are distinct, so the generic, shop, ascending and descending states
        /// each need their own resource.
        /// </summary>
        public static FreedImage IconSort => FreedImage.FromName("IconSort");
        public static FreedImage IconSortShop => FreedImage.FromName("IconSortShop");
        public static FreedImage IconSortAsc => FreedImage.FromName("IconSortAsc");
        public static FreedImage IconSortDesc => FreedImage.FromName("IconSortDesc");
        public static FreedImage IconAccount => FreedImage.FromName("IconAccount");
        public static FreedImage IconMenuHappyPoints => FreedImage.FromName("IconMenuHappyPoints");
        public static FreedImage IconStatistics => FreedImage.FromName("IconStatistics");      
        public static FreedImage IconChat => FreedImage.FromName("IconChat");
        public static FreedImage IconOutage => FreedImage.FromName("IconOutage");
        /// <summary>
        /// IconOutageSmall is its own asset name, not a scaled IconOutage.
        /// </summary>
        public static FreedImage IconOutageSmall => FreedImage.FromName("IconOutageSmall");
        public static FreedImage IconWebsite => FreedImage.FromName("IconWebsite");
        public static FreedImage IconSettings => FreedImage.FromName("IconSettings");
        public static FreedImage IconAppInfo => FreedImage.FromName("IconAppInfo");
        public static FreedImage IconAppVersion => FreedImage.FromName("IconAppVersion");
        public static FreedImage IconNavigate => FreedImage.FromName("IconNavigate");
        /// <summary>
        /// The selected favorite state is a second asset, so a view switches between the two
        /// properties when the state changes.
        /// </summary>
        public static FreedImage IconFavorite => FreedImage.FromName("IconFavorite");
        public static FreedImage IconFavoriteSelected => FreedImage.FromName("IconFavoriteSelected");
        /// <summary>
        /// The intro logo and background carry no Icon prefix.
        /// </summary>
        public static FreedImage IntroLogo => FreedImage.FromName("IntroLogo");
        public static FreedImage IntroBackgroundImage => FreedImage.FromName("IntroBackgroundImage");
        /// <summary>
        /// The show and hide password images form a pair that a view toggles between.
        /// </summary>
        public static FreedImage IconShowPassword => FreedImage.FromName("IconShowPassword");
        public static FreedImage IconHidePassword => FreedImage.FromName("IconHidePassword");
        public static FreedImage IconLocation => FreedImage.FromName("IconLocation");
        public static FreedImage IconNotification => FreedImage.FromName("IconNotification");
        public static FreedImage IconArrowRight => FreedImage.FromName("IconArrowRight");
        public static FreedImage IconGps => FreedImage.FromName("IconGps");
        /// <summary>
        /// The two permission images carry no Icon prefix, so their resources are named without it.
        /// </summary>
        public static FreedImage LocationPermission => FreedImage.FromName("LocationPermission");
        public static FreedImage NotificationPermission => FreedImage.FromName("NotificationPermission");
    }
}
