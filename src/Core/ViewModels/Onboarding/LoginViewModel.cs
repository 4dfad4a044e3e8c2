/*
 * Logs the user in. The base class builds the fields for a LoginRequest, and this class adds a
 * forgot-password button under them. Next sends CurrentItem to TokenHolder.Login. On success the
 * navigation stack is cleared and the main screen opened. Failures are sorted by the catch filters
 * into a server-worded dialog, the shared REST handling, or a generic error.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.Attributes;
using Freed.Core.BL.Sections;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Inputs.OAuth;
using TorbeZo.Core.SAL.Responses.Account;

namespace TorbeZo.Core.ViewModels.Onboarding
{
    /// <summary>
    /// Log in with e-mail and password, or open the forgot-password page.
    /// </summary>
    internal class LoginViewModel(ITokenHolder tokenHolder, IAccountApi accountApi) : OnboardingViewModel<LoginRequest>
    {
        /*
            Properties
        */

        public override string NextText => T_Login;

        public override string InfoText => T_Info;

        private ITokenHolder TokenHolder { get; } = tokenHolder;

        private IAccountApi AccountApi { get; } = accountApi;

        public override FreedCommand[] FooterCommands => [C_Next];

        private FreedCommand C_ForgotPassword { get; set; }

        /// <summary>
        /// The button is appended after the base fields, so it sits under the form.
        /// </summary>
        public override IEnumerable<IListItem> CreateSections() =>
            base.CreateSections().Append(new ButtonSectionItem { Command = C_ForgotPassword });

        /*
            Methods
        */

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_ForgotPassword = new LoaderCommand($"{GetType().FullName}_ForgotPassword", DoForgotPassword)
            {
                Text = T_ForgotPassword,
                Type = ButtonType.Underlined
            };
        }

        /// <summary>
        /// A refused login shows the server's reason; a good one opens the main screen afresh, so
        /// its tabs follow the logged-in state.
        /// </summary>
        protected override async void DoNext(object param)
        {
            try
            {
                IsLoading = true;
                await TokenHolder.Login(CurrentItem);
                // The stack is cleared first and MainViewModel opened after it, so Back can't
                // return to the login form.
                NavigationService.ClearStackAndContinueWith(() => NavigationService.Navigate<MainViewModel>());
            }
            catch (AggregateException e) when (e.GetException() is RestException { StatusCode: System.Net.HttpStatusCode.Unauthorized } refused)
            {
                // A refused login comes as problem details, whose title and detail are shown.
                var unauthorized = JsonConvert.DeserializeObject<UnauthorizedResponse>(refused.Content);
                // When the body yields no Detail, the shared REST handling runs instead of the
                // dialog.
                if (unauthorized?.Detail is null)
                    refused.HandleException();
                else
                    RaiseDialog(unauthorized.Title, unauthorized.Detail, new DialogCancelCommand());
            }
            catch (AggregateException e) when (e.GetException() is RestException restException)
            {
                // Any other REST failure wrapped in an AggregateException goes to the shared
                // handling. The 401 filter above is tried first.
                restException.HandleException();
            }
            catch (Exception)
            {
                // Everything else ends in the generic error dialog.
                RaiseDialog("Common_UnknownError_Title".Translate(), "Common_UnkownError_Body".Translate(), new DialogCancelCommand());
            }
            finally
            {
                // Runs on every path, so the loader stops even after a dialog.
                IsLoading = false;
            }
        }

        private async Task DoForgotPassword(object param)
        {
            var url = await AccountApi.ForgotPasswordUrl();
            // An empty or null URL opens nothing. Any other URL opens in the external browser.
            if (!string.IsNullOrEmpty(url))
                await Browser.OpenAsync(url, BrowserLaunchMode.External);
        }

        /*
            Public properties
        */

        [Translate("Common_Login")]
        public string T_Login { get; private set; }
        public string T_Info { get; private set; }
        public string T_ForgotPassword { get; private set; }
    }
}
