/*
 * A command that runs an async action and flags itself as loading, so it cannot start again until
 * that run ends. Each run first logs a tracking name built from the tracking key to Firebase. It
 * then awaits the action and clears the flag in a finally block. The second constructor adds a
 * caller's check on top of the loading check.
 */
using TorbeZo.Core.Commands.Contracts;
using TorbeZo.Core.Common;
using TorbeZo.Core.Services;
using TorbeZo.Core.ViewModels.Contracts;
using MvvmCross;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace TorbeZo.Core.Commands
{
    public class LoaderCommand : Command, ILoaderCommand
    {

        bool _isLoading;
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                // Notifies bindings on every set, even when the value is unchanged.
                NotifyPropertyChanged(nameof(IsLoading));
            }
        }

        /// <summary>
        /// The base gets no execute action, because _Execute is assigned below and wraps the given
        /// action.
        /// </summary>
        public LoaderCommand(string trackingKey, Func<object, Task> execute, IExtraLoggingItem? extraLoggingItem = default) 
            : base(trackingKey, default!, extraLoggingItem)
        {
            // Replaces the base check, so the command can run only while it is not loading.
            _CanExecute = (o) => !IsLoading;

            _Execute = async o =>
            {
                // A call made while a run is in progress returns here without effect.
                if (!CanExecute(o)) return;

                IsLoading = true;
                // CanExecute is called again after the flag changes, and its result is not used.
                CanExecute(o);

                // Worked example: "TorbeZo.Core.ViewModels.LoginViewModel_Submit" becomes
                // "ViewModels.LoginViewModel_Submit", then "LoginViewModel_Submit", then
                // "Login_Submit", and finally "Command_Login_Submit".
                var title = trackingKey;

                // Order matters: "ViewModels." is stripped before "ViewModel", otherwise
                // "TorbeZo.Core.ViewModels.HomeViewModel" would leave "s_Home" instead of ending
                // as "Command_Home".
                title = title.Replace("TorbeZo.Core.", string.Empty);
                title = title.Replace("ViewModels.", string.Empty);
                title = title.Replace("ViewModel", string.Empty);
                title = title.Replace(".", "_");

                title = "Command_" + title;

                // TranslateDutch is applied to the whole name, prefix included, just before
                // logging.
                title = title.TranslateDutch();

                FirebaseService.LogCommand(title, ExtraLoggingItem);

                try
                {
                    // An exception from the action still runs the finally block and then
                    // propagates to the caller.
                    await execute(o);
                }
                finally
                {
                    // Also after a failed run, so the command can run again.
                    IsLoading = false;
                    CanExecute(o);
                }
            };
        }
        
        public LoaderCommand(string trackingKey, Func<object, bool> canExecute, Func<object, Task> execute) : this(trackingKey, execute)
        {
            // Replaces the check set by the chained constructor. A null caller check counts as
            // true, but loading still blocks the command.
            _CanExecute = o => !IsLoading && (canExecute?.Invoke(o) ?? true);
        }
    }
}
