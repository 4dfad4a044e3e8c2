/*
 * List item contract with an icon URL; HasIcon is true only when the URL is non-empty.
 */
using Freed.Core.BL.Contracts;

namespace TorbeZo.Core.BL.Contracts
{
    internal interface IIconListItem : IListItem
    {
        string IconUrl { get; set; }

        public bool HasIcon => !string.IsNullOrEmpty(IconUrl);
    }
}
