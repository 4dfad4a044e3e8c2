/*
 * Starts the app by checking connectivity, then waiting on StartupHelper and navigating to the
 * view model type it returns, or to IntroViewModel when that is null.
 */
using System.Threading.Tasks;
using TorbeZo.Core.Services;
using Freed.Core.ViewModels;

namespace TorbeZo.Core.ViewModels.Common
{
    using TorbeZo.Core.Services.Helpers;
    using TorbeZo.Core.ViewModels.Onboarding;
    using System;

    public class SplashViewModel : Freed.Core.ViewModels.SplashViewModel
    {
        /// <summary>
        /// Left empty because navigation happens at the end of Load instead.
        /// </summary>
        protected override void DoNavigate()
        {
        }

        protected override async Task Load()
        {
            await CheckStartupConnection();
            await GetService<StartupHelper>().Wait().ContinueWith(task => Navigate(task.Result ?? typeof(IntroViewModel))).ConfigureAwait(false);
        }

        private Task CheckStartupConnection()
        {
            return GetService<ConnectivityService>().StartUpConnectionCheck();
        }

        protected override string GenerateNeedsDisplayKey()
        {
            return "Splash";
        }
    }
}
