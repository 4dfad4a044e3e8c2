/*
 * Finishes registration with the request carried through the earlier steps. Load fetches the
 * countries before CreateSections builds the detail fields through AccountFieldsHelper. DoRegister
 * creates the account, logs in with the same e-mail and password, and replaces the navigation
 * stack with the main screen. A REST failure is turned into validation helpers, which are stored
 * on the request and handed to every validation step still on the stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.Attributes;
using Freed.Core.BL.Sections;
using MvvmCross.ViewModels;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Inputs.Account;
using TorbeZo.Core.SAL.Inputs.OAuth;
using TorbeZo.Core.ViewModels.Contracts;

namespace TorbeZo.Core.ViewModels.Onboarding
{
    /// <summary>
    /// Last registration step: the personal details. Register creates the account and logs in; a
    /// value the server rejects shows its error under its field, on every step still open, and the
    /// earliest step showing one comes to the front.
    /// </summary>
    internal class PersonalInfoViewModel(CmsService cmsService, IAccountApi accountApi, ITokenHolder tokenHolder)
        : AppViewModel, IMvxViewModel<CreateAccountRequest>, IValidationViewModel
    {
        /// <summary>
        /// Empty until Load finishes, so a country field built earlier has no choices.
        /// </summary>
        private CountryListItem[] _countries = [];

        /*
            Properties
        */

        private CmsService CmsService { get; } = cmsService;
        private IAccountApi AccountApi { get; } = accountApi;
        private ITokenHolder TokenHolder { get; } = tokenHolder;

        private CreateAccountRequest Request { get; set; }

        public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.Batch;

        public override FreedCommand[] FooterCommands => [C_Register];

        private FreedCommand C_Register { get; set; }

        public void Prepare(CreateAccountRequest parameter) => Request = parameter;

        protected override async Task Load()
        {
            try
            {
                IsLoading = true;
                _countries = await CmsService.FetchCountriesListItems();
            }
            finally
            {
                IsLoading = false;
            }
        }

        public override IEnumerable<IListItem> CreateSections()
        {
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new InfoListItem(T_Info);
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new SubTitleListItem(T_PersonalDetails);
            foreach (var item in new AccountFieldsHelper().CreateSections(Request, _countries))
                yield return item;
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
        }

        /*
            Methods
        */

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_Register = new LoaderCommand($"{GetType().FullName}_Register", DoRegister) { Text = T_Register };
        }

        private async Task DoRegister(object param)
        {
            try
            {
                // A false result returns without a message, leaving the user on this step.
                if (!await AccountApi.CreateAccount(Request))
                    return;

                await TokenHolder.Login(new LoginRequest { Email = Request.Email, Password = Request.Password });
                NavigationService.ClearStackAndContinueWith(() => NavigationService.Navigate<MainViewModel>());
            }
            catch (Exception e) when (e is RestException || (e as AggregateException)?.GetException() is RestException)
            {
                // The catch filter has already checked that one of these two forms holds, so the
                // cast can't fail.
                var restException = e as RestException ?? (RestException)((AggregateException)e).GetException();
                Request.ValidationHelpers = Utils.GetValidationHelpersFromAccountException(restException.Content);
                // When no field-level errors are found in the body, the shared REST handling shows
                // the failure instead.
                if (Request.ValidationHelpers.Length == 0)
                {
                    restException.HandleException();
                    return;
                }

                // Steps are taken in the order GetViewModels returns them, which the closing below
                // treats as earliest first, and each one gets the helpers. For example, with
                // e-mail, vehicle and personal steps and an error only on the vehicle step, the
                // personal step is closed and the vehicle step comes to the front. With no error
                // shown, nothing closes.
                var steps = NavigationService.GetViewModels<AppViewModel>().OfType<IValidationViewModel>().ToArray();
                foreach (var viewModel in steps)
                    viewModel.UpdateSections(Request.ValidationHelpers);

                // The user is brought back to the earliest step whose field shows an error.
                if (steps.FirstOrDefault(ShowsError) is { } first)
                    foreach (var later in steps.SkipWhile(s => s != first).Skip(1).Reverse())
                        await NavigationService.Close((AppViewModel)later);
            }
        }

        /// <summary>
        /// Split rows hold two fields, so they are opened into their left and right items before
        /// looking for a non-empty ErrorText.
        /// </summary>
        private static bool ShowsError(IValidationViewModel step) => step.Sections
            .SelectMany(i => i is SplitInputSectionItem split ? new IListItem[] { split.LeftSectionItem, split.RightSectionItem } : [i])
            .OfType<Freed.Core.BL.Sections.Contracts.BaseSectionItem>().Any(i => !string.IsNullOrEmpty(i.ErrorText));

        /*
            Public properties
        */

        public string T_Info { get; private set; }
        public string T_PersonalDetails { get; private set; }
        [Translate("Common_Register")]
        public string T_Register { get; private set; }
    }
}
