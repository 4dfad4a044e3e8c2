/*
 * Collects e-mail, password and consent in the base onboarding form and hands CurrentItem to the
 * vehicle step on Next.
 */
using System.Collections.Generic;
using System.Linq;
using Freed.Core.BL.Sections;
using Freed.Core.ViewModels.Contracts;
using TorbeZo.Core.SAL.Inputs.Account;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.ViewModels.Onboarding
{
    /// <summary>
    /// First registration step: e-mail, password and consent. The request travels on through the
    /// vehicle and personal steps.
    /// </summary>
    internal class RegisterFlowViewModel : OnboardingViewModel<CreateAccountRequest>, IValidationViewModel
    {
        /*
            Properties
        */

        public override string NextText => T_Next;

        public override string InfoText => T_Info;

        public override FreedCommand[] FooterCommands => [C_Next];

        /// <summary>
        /// The consent box only validates when it is ticked, and each change re-checks C_Next. The
        /// ?. covers a change that arrives before the command exists.
        /// </summary>
        public override IEnumerable<IListItem> CreateSections() => base.CreateSections().Append(new CheckboxSectionItem
        {
            Title = T_Consent,
            ValidateFunction = si => si.GetValue<bool>(),
            OnValueChanged = (si, v) => C_Next?.CanExecute(null)
        });

        /*
            Methods
        */

        protected override void DoNext(object param) =>
            NavigationService.Navigate<VehicleInfoViewModel, CreateAccountRequest>(CurrentItem);

        /*
            Public properties
        */

        public string T_Next { get; private set; }
        public string T_Info { get; private set; }
        public string T_Consent { get; private set; }
    }
}
