/*
 * Passes validation results to a view model's sections. The default UpdateSections hands the same
 * helpers to every section that implements IValidationSection, skips all other sections, and does
 * nothing when the view model has no sections.
 */
using System.Linq;
using Freed.Core.ViewModels.Contracts;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.BL.SectionItems.Contracts;

namespace TorbeZo.Core.ViewModels.Contracts
{
    internal interface IValidationViewModel : ISectionViewModel
    {
        void UpdateSections(ValidationHelper[] validationHelpers)
        {
            var sections = Sections;
            if (sections == null || sections.Count == 0)
                return;

            var validationSections = sections.OfType<IValidationSection>().ToArray();

            foreach (var vs in validationSections)
            {
                vs.UpdateValidation(validationHelpers);
            }
        }
    }
}
