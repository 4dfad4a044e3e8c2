/*
 * An MvvmCross view model that fetches locations asynchronously from a FilterRequest.
 */
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using TorbeZo.Core.SAL.Inputs.Location;

namespace TorbeZo.Core.ViewModels.Contracts;

interface IFilterViewModel : IMvxViewModel
{
    Task DoFetchLocations(FilterRequest filter);
}
