/*
 * Shows the favorite locations tab as a list fragment bound to the view model's Items, drawing
 * each LocationResponse item with a LocationItemListView.
 */
using System;
using System.Linq.Expressions;
using Android.Runtime;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.ViewModels.Locations;

namespace TorbeZo.Android.Screens.Locations
{
    [MvxTabLayoutPresentation]
    [Register(nameof(FavoriteFragment))]
    internal class FavoriteFragment : BaseMainListTabFragment<FavoriteViewModel>
    {
        protected override Expression<Func<FavoriteViewModel, object>> ItemsSource => vm => vm.Items;

        protected override void AddSelectors()
        {
            // Without a list view there is nothing to pair, so the mapping is skipped.
            if (List is null) return;

            List.AddSelector(typeof(LocationItemListView), typeof(LocationResponse));
        }
    }
}
