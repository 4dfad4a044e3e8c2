/*
 * An MvvmCross view model that receives a location id together with its new favorite state.
 */
using MvvmCross.ViewModels;

namespace TorbeZo.Core.ViewModels.Contracts;

interface IFavoriteUpdatableViewModel : IMvxViewModel
{
    void UpdateFavorite(int locationId, bool isFavorite);
}
