/*
 * A checkbox section item that adds a settable group name.
 */
using Freed.Core.BL.Sections;
using TorbeZo.Core.Commands;
using Freed.Core.Commands;
using Freed.Core.BL.Sections.Contracts;
using TorbeZo.Core.BL.SectionItems.Contracts;
using TorbeZo.Core.Common;
using TorbeZo.Core.BL.Helpers;

namespace TorbeZo.Core.BL.SectionItems
{
    internal class OGCheckboxSectionItem : CheckboxSectionItem
    {
        public string GroupName { get; set; }
    }
}
