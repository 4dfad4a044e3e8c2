using Freed.Core.BL.Sections;
using TorbeZo.Core.BL.SectionItems.Contracts;
using TorbeZo.Core.Common;

namespace TorbeZo.Core.BL.SectionItems
{
    /// <summary>
    /// A date field that shows the server's error for its field.
    /// </summary>
    internal class OGDateTimeSectionItem : DateTimeSectionItem, IValidationSection
    {
        public ValidationType? ValidationType { get; set; }
    }
}
