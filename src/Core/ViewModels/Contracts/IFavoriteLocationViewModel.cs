/*
 * An MvvmCross view model notified through FavoriteUpdated, which takes no arguments.
 */
using MvvmCross.ViewModels;

namespace TorbeZo.Core.ViewModels.Contracts;

interface IFavoriteLocationViewModel : IMvxViewModel
{
    void FavoriteUpdated();
}
