/*
 * An MvvmCross view model with a callback for granted location permission.
 */
using MvvmCross.ViewModels;

namespace TorbeZo.Core.ViewModels.Contracts
{
    interface ILocationPermissionViewModel : IMvxViewModel
    {
        void OnLocationPermissionGranted();
    }
}
