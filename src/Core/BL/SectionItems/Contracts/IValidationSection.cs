/*
 * An interface with a default method that sets a section item's error text from the first
 * validation helper whose type matches the item's own.
 */
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Common;
using Freed.Core.BL.Sections.Contracts;
using System.Linq;

namespace TorbeZo.Core.BL.SectionItems.Contracts
{
    internal interface IValidationSection
    {
        ValidationType? ValidationType { get; set; }

        public void UpdateValidation(ValidationHelper[] validationHelpers)
        {
            // Items with no validation type, or that are not section items, are left unchanged.
            if (ValidationType == null) return;
            if (this is not BaseSectionItem si) return;

            var validationHelper = validationHelpers.FirstOrDefault(x => x.ValidationType == ValidationType);

            // The error text is cleared when there is no helper, when it lists no errors, or when
            // all its errors are None.
            if (validationHelper == null || (validationHelper.ValidationErrors.Length == 0 || !validationHelper.ValidationErrors.Any(i => i != ValidationError.None)))
            {
                si.ErrorText = string.Empty;
                return;
            }

            // Otherwise the first error that is not None is shown through its display value.
            si.ErrorText = validationHelper.ValidationErrors.First(i => i != ValidationError.None).CreateDisplayValue();
        }
    }
}
