/*
 * Builds the more tab's menu from the login state and a tester flag. Logged in, it shows the
 * account screens and log out; otherwise it shows the shared log in and register entries.
 * Settings, app info with the environment name, and the app version appear either way. Load sets
 * the tester flag, which decides whether the debug entry appears, so it must run before the list
 * is built. Logging out reopens the main screen on a cleared stack.
 */
using System.Collections.Generic;
using System.Reflection;
using Freed.Core.Attributes;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Commands;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Account;

namespace TorbeZo.Core.ViewModels.Common
{
    /// <summary>
    /// The more tab: the account's screens, the app's information, and log out; log in and
    /// register when logged out.
    /// </summary>
    [MainTabViewModel(5, "MainTabGroupName", TabIconName = "IconTab5", TabSelectedIconName = "IconTab5Selected")]
    internal class MoreViewModel(ITokenHolder tokenHolder, EnvironmentService environmentService, LoginService loginService, PointsHelper pointsHelper)
        : AppViewModel
    {
        /// <summary>
        /// False until Load runs. Outside production it becomes true without fetching the account,
        /// because the || stops at the first true test.
        /// </summary>
        private bool _isTester;

        /*
            Properties
        */

        private ITokenHolder TokenHolder { get; } = tokenHolder;
        private EnvironmentService EnvironmentService { get; } = environmentService;
        private LoginService LoginService { get; } = loginService;

        public PointsHelper PointsHelper { get; } = pointsHelper;

        private FreedCommand C_Logout { get; set; }

        public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.Batch;

        /// <summary>
        /// Testers are users with the Tester role, and everyone outside production.
        /// </summary>
        protected override async System.Threading.Tasks.Task Load() =>
            _isTester = EnvironmentService.Environment != TorbeZo.Core.Common.Environment.Production
                        || (await LoginService.FetchMe(false))?.Roles?.Contains("Tester") == true;

        /// <summary>
        /// The login state is read each time the list is built, so a rebuild after logging in or
        /// out swaps the entries.
        /// </summary>
        public override IEnumerable<IListItem> CreateSections()
        {
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);

            if (TokenHolder.IsLoggedIn)
            {
                yield return new MenuItem { Title = T_Account, Icon = Images.IconAccount, ViewModelType = typeof(DetailViewModel) };
                yield return new MenuItem { Title = T_History, Icon = Images.IconMenuHappyPoints, ViewModelType = typeof(HistoryViewModel) };
                yield return new MenuItem { Title = T_Statistics, Icon = Images.IconStatistics, ViewModelType = typeof(StatisticsViewModel) };
                yield return new MenuItem { Title = T_Report, Icon = Images.IconOutage, ViewModelType = typeof(Locations.ReportViewModel) };
            }
            else
            {
                // These entries use the shared helper's texts and commands rather than this
                // screen's.
                yield return new MenuItem { Title = NotLoggedInHelper.Instance.T_Login, Icon = Images.IconAccount, Command = NotLoggedInHelper.Instance.C_Login };
                yield return new MenuItem { Title = NotLoggedInHelper.Instance.T_Register, Icon = Images.IconAccount, Command = NotLoggedInHelper.Instance.C_Register };
            }

            yield return new MenuItem { Title = T_Settings, Icon = Images.IconSettings, ViewModelType = typeof(SettingsViewModel) };
            if (_isTester)
                yield return new MenuItem { Title = T_Debug, Icon = Images.IconAppInfo, ViewModelType = typeof(DebugViewModel) };
            // The app info row shows the environment name and has neither a command nor a screen
            // type.
            yield return new MenuItem { Title = T_AppInfo, Icon = Images.IconAppInfo, Value = OGSentryConfigurationAttribute.GetEnvironment(EnvironmentService.Environment) };
            yield return new MenuItem { Title = T_AppVersion, Icon = Images.IconAppVersion, Value = typeof(MoreViewModel).Assembly.GetName().Version?.ToString(3) };

            if (TokenHolder.IsLoggedIn)
                yield return new MenuItem { Title = T_Logout, Icon = Images.IconArrowRight, Command = C_Logout };
        }

        /*
            Methods
        */

        protected override void CreateCommands()
        {
            base.CreateCommands();
            // The command has no Text; its row takes its title from the menu item.
            C_Logout = new LoaderCommand($"{GetType().FullName}_Logout", DoLogout);
        }

        /// <summary>
        /// The main screen is opened afresh, so its tabs follow the logged-out state.
        /// </summary>
        private async System.Threading.Tasks.Task DoLogout(object obj)
        {
            // Logout is awaited before the stack is cleared, so MainViewModel reads the logged-out
            // state when it lists its tabs.
            await TokenHolder.Logout();
            NavigationService.ClearStackAndContinueWith(() => NavigationService.Navigate<MainViewModel>());
        }

        /*
            Public properties
        */

        public string T_Account { get; private set; }
        public string T_History { get; private set; }
        public string T_Statistics { get; private set; }
        public string T_Settings { get; private set; }
        public string T_Debug { get; private set; }
        public string T_Report { get; private set; }
        public string T_AppInfo { get; private set; }
        public string T_AppVersion { get; private set; }
        public string T_Logout { get; private set; }
    }
}
