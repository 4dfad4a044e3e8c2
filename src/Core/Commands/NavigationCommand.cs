/*
 * A command that navigates to the view model given as its type argument, through the navigation
 * service resolved from the MvvmCross IoC container.
 */
using TorbeZo.Core.Services;
using TorbeZo.Core.ViewModels.Contracts;
using Freed.Core.Services;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;

namespace TorbeZo.Core.Commands
{
    internal class NavigationCommand<TViewModel> : Command
        where TViewModel : IMvxViewModel
    {
        public NavigationCommand(string trackingKey) : base(trackingKey, DoNavigate<TViewModel>) { }

        /// <summary>
        /// The caller's canExecute decides when navigation is allowed.
        /// </summary>
        public NavigationCommand(string trackingKey, Func<object, bool> canExecute) : base(trackingKey, canExecute, DoNavigate<TViewModel>) { }

        /// <summary>
        /// The command parameter is ignored, and the service is resolved again on each execution
        /// rather than stored.
        /// </summary>
        private static void DoNavigate<TNavigationViewModel>(object param)
            where TNavigationViewModel : IMvxViewModel
        {
            var navigationService = Mvx.IoCProvider.Resolve<IFreedNavigationService>();
            navigationService.Navigate<TNavigationViewModel>();
        }
    }
}
