/*
 * Selectable sort option keyed by Id with a display Title. The click action receives the item
 * itself, and tracking uses the key, so the key price is tracked as SortingItem_price.
 */
using TorbeZo.Core.BL.Contracts;
using Freed.Core.Commands;
using Freed.Core.BL.List;
using System;

namespace TorbeZo.Core.BL.ListItems
{
    public class SortingListItem : BaseListItem, IExtraTrackingInfo
    {
        public string TrackingInfo => $"SortingItem_{Id}";

        public bool Selected { get; set; }

        public Action<SortingListItem> OnClickAction { get; }

        public SortingListItem(string key, string value, bool selected, Action<SortingListItem> onClickAction)
        {
            Id = key;
            Title = value;
            Selected = selected;
            OnClickAction = onClickAction;
        }
    }
}
