/*
 * List items that hold a title and a text and start collapsed. Each real change of the collapsed
 * state notifies bindings and is logged to Firebase, with the name of the item's type value as
 * tracking info. LastCollapseListItem adds nothing but its own type.
 */
using TorbeZo.Core.BL.Contracts;
using TorbeZo.Core.Common;
using TorbeZo.Core.Services;
using Freed.Core.BL.List;
using System;

namespace TorbeZo.Core.BL.ListItems
{
    public class LastCollapseListItem : CollapseListItem
    {
        public LastCollapseListItem(ShopCollapsableType type, string title, string text) : base(type, title, text) { }
    }

    public class CollapseListItem : BaseListItem, ICollapsable, IExtraTrackingInfo
    {
        ShopCollapsableType Type { get; }

        public string Text { get; }

        public CollapseListItem(ShopCollapsableType type, string title, string text)
        {
            Title = title;
            Type = type;
            Text = text;
        }

        bool _collapsed = true;
        public bool Collapsed
        {
            get => _collapsed;
            set
            {
                // Setting the current value returns early, so a no-op neither notifies bindings
                // nor writes a log entry.
                if (value == _collapsed)
                    return;

                _collapsed = value;
                RaisePropertyChanged(nameof(Collapsed));
                FirebaseService.LogCollapsable(this);
            }
        }

        /// <summary>
        /// The tracking info is the name of the Type enum value.
        /// </summary>
        public string TrackingInfo => Type.ToString();
    }
}
