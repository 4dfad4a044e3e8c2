/*
 * Receives a bool navigation parameter through Prepare, stores it in CanGoBack, and yields no list
 * sections.
 */
using Freed.Core.ApiBase;
using Freed.Core.BL.Contracts;
using MvvmCross.ViewModels;
using System.Collections.Generic;

namespace TorbeZo.Core.ViewModels.Onboarding
{
    public class WizardViewModel : AppViewModel, IMvxViewModel<bool>
    {
        public void Prepare(bool parameter )
        {
            // prepare flag to showing, if button back arrow presented
            CanGoBack = parameter;
        }

        public override IEnumerable<IListItem> CreateSections()
        {
            // Yields nothing, so the base receives an empty section sequence.
            yield break;
        }
    }
}
