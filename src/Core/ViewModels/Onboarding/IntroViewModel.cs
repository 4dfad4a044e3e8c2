/*
 * Runs the opening onboarding screen. The navigation bar is hidden and going back is blocked. The
 * footer offers commands to log in, register or continue without an account. The commands are
 * built in CreateCommands, and FooterCommands reads them, so that method must run before the
 * footer is used. A separate public command counts quick taps, and on the tenth it raises a dialog
 * to pick the Production, Accept or Test environment, which EnvironmentService switches to after a
 * short delay.
 */
using System;
using System.Threading.Tasks;

using Freed.Core.Attributes;
using Freed.Core.Commands;

using MvvmCross.ViewModels;

using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.Services;
using TorbeZo.Core.ViewModels.Common;

using Environment = TorbeZo.Core.Common.Environment;

namespace TorbeZo.Core.ViewModels.Onboarding
{
    public class IntroViewModel(EnvironmentService environmentService) : AppViewModel
    {
        /*
            Properties
        */

        public override NavigationBarType NavigationBarType => NavigationBarType.Hidden;
        public override bool CanGoBack => false;

        /*
            Methods
        */

        protected override string GenerateNeedsDisplayKey() { return "Onboarding_Intro".TranslateDutch(); }

        /*
            services
        */

        private EnvironmentService EnvironmentService { get; } = environmentService;

        /*
            Footer commands
        */

        public override FreedCommand[] FooterCommands => [C_Login, C_Register, C_WithoutAccount];

        private FreedCommand C_Register { get; set; }
        private FreedCommand C_Login { get; set; }
        private FreedCommand C_WithoutAccount { get; set; }
        public FreedCommand C_SwitchEnvironment { get; set; }

        protected override void CreateCommands()
        {
            base.CreateCommands();

            // Each identifier is the full type name plus a suffix. Register uses the inverted
            // button style and the no-account option uses the clear style.
            C_Register = new NavigationCommand<RegisterFlowViewModel>($"{GetType().FullName}_Register") { Text = T_Register, Type = ButtonType.Inverted }; 
            C_Login = new NavigationCommand<LoginViewModel>($"{GetType().FullName}_Login") { Text = T_Login };
            C_WithoutAccount = new Command($"{GetType().FullName}_WithoutAccount", DoNavigate) { Text = T_WithoutAccount, Type = ButtonType.Clear};
            C_SwitchEnvironment = new FreedCommand(DoCheckSwitchEnvironment);
        }

        private DateTime? LastClick { get; set; }
        private int TimesClicked { get; set; }

        private void DoCheckSwitchEnvironment(object obj)
        {
            // A tap extends the run only if it comes less than one second after the previous tap;
            // otherwise the count restarts at 1. Example: taps at 0.0 s, 0.4 s and 0.9 s count 1,
            // 2, 3, and a tap at 2.0 s resets the count to 1.
            if (LastClick.HasValue && DateTime.Now.Subtract(LastClick.Value).TotalSeconds < 1) 
                TimesClicked++;
            else
                TimesClicked = 1; // reset

            LastClick = DateTime.Now;
            // The dialog opens only when the count is exactly 10. An eleventh quick tap makes it
            // 11 and opens nothing until a pause of one second or more resets the run.
            if (TimesClicked != 10) return;

            RaiseDialog(T_SwitchEnvironment_Title, T_SwitchEnvironment_Body, 
                 new Command($"{GetType().FullName}_SwitchEnvironment_Production", (_) => DoSwitchEnvironment(Environment.Production)) { Text = T_Environment_Production },
                 new Command($"{GetType().FullName}_SwitchEnvironment_Accept", (_) => DoSwitchEnvironment(Environment.Accept)) { Text = T_Environment_Accept },
                 new Command($"{GetType().FullName}_SwitchEnvironment_Test", (_) => DoSwitchEnvironment(Environment.Test)) { Text = T_Environment_Test },
                 new DialogCancelCommand());
        }

        /// <summary>
        /// Each dialog option calls this with its own environment. It waits 650 ms, then passes
        /// that environment and true to EnvironmentService.
        /// </summary>
        private async void DoSwitchEnvironment(Environment environment)
        {
            await Task.Delay(650);
            EnvironmentService.SwitchEnvironment(environment, true);
        }

        private void DoNavigate(object obj)
        {
            // given that we go straigth into the main view, do the firebase consent here
            GetService<FirebaseService>().SetConsent();
          
            NavigationService.Navigate<MainViewModel>();
        }

        /*
            Public properties
        */

        [Translate("Common_Register")]
        public string T_Register { get; private set; }
        [Translate("Common_Login")]
        public string T_Login { get; private set; }
        public string T_WithoutAccount { get; private set; }

        public string T_SwitchEnvironment_Title { get; private set; }
        public string T_SwitchEnvironment_Body { get; private set; }
        public string T_Environment_Production { get; private set; }
        public string T_Environment_Accept { get; private set; }
        public string T_Environment_Test { get; private set; }
    }
}
