/*
 * List row for one permission with an icon, title and subtitle. The permission type stays private
 * and is exposed only as the enum name used for tracking.
 */
using Freed.Core;
using TorbeZo.Core.BL.Contracts;
using Freed.Core.BL.List;
using Freed.Core.UI;

namespace TorbeZo.Core.BL.ListItems
{
    internal class PermissionListItem : BaseListItem, IExtraTrackingInfo
    {
        private PermissionType PermissionType { get; }

        public FreedImage Icon { get; }

        public string SubTitle { get; }

        public string TrackingInfo => PermissionType.ToString();

        public PermissionListItem(
            PermissionType permissionType,
            FreedImage icon,
            string title,
            string subTitle)
        {
            PermissionType = permissionType;
            Icon = icon;
            SubTitle = subTitle;
            Title = title;
        }
    }
}
