/*
 * A section item made of a left and a right input. It forwards save, validation, default, reset
 * and dispose calls to both halves. For most of these calls a null half does nothing or counts as
 * valid.
 */
using TorbeZo.Core.BL.SectionItems.Contracts;
using Freed.Core.BL.Sections.Contracts;
using TorbeZo.Core.Common;
using TorbeZo.Core.BL.Helpers;

namespace TorbeZo.Core.BL.SectionItems
{
    internal class SplitInputSectionItem : BaseSectionItem, IValidationSection
    {
        public OGInputSectionItem LeftSectionItem { get; set; }
        public OGInputSectionItem RightSectionItem { get; set; }

        public ValidationType? ValidationType { get; set; }

        public SplitInputSectionItem() : base()
        {
            // Saving passes the same value to each half's own OnSave handler, if that half has
            // one.
            OnSave = (si, v) =>
            {
                LeftSectionItem?.OnSave?.Invoke(LeftSectionItem, v);
                RightSectionItem?.OnSave?.Invoke(RightSectionItem, v);
            };
        }

        /// <summary>
        /// Each half looks up its own ValidationType, so the split item's ValidationType plays no
        /// part here.
        /// </summary>
        public void UpdateValidation(ValidationHelper[] validationHelpers)
        {
            ((IValidationSection)LeftSectionItem).UpdateValidation(validationHelpers);
            ((IValidationSection)RightSectionItem).UpdateValidation(validationHelpers);
        }

        public override void ApplyValueAsDefault()
        {
            LeftSectionItem?.ApplyValueAsDefault();
            RightSectionItem?.ApplyValueAsDefault();
        }

        public override void Dispose()
        {
            LeftSectionItem?.Dispose();
            RightSectionItem?.Dispose();
        }

        public override void Reset()
        {
            LeftSectionItem?.Reset();
            RightSectionItem?.Reset();
        }

        public override bool Validate()
        {
            // Valid only when every present half is valid, and a missing half counts as valid. The
            // right half is not validated when the left fails, because && short-circuits.
            return (LeftSectionItem?.Validate() ?? true) && (RightSectionItem?.Validate() ?? true);
        }
    }
}
