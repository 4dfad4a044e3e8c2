/*
 * An MvvmCross view model that is handed a LocationResponse through ClosesLocationUpdated.
 */
using MvvmCross.ViewModels;
using TorbeZo.Core.SAL.Responses.Locations;

namespace TorbeZo.Core.ViewModels.Contracts;

interface IClosesLocationViewModel : IMvxViewModel
{
    void ClosesLocationUpdated(LocationResponse locationResponse);
}
