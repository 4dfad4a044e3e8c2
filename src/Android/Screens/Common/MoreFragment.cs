/*
 * Tab fragment for MoreViewModel: it tells the inherited list which view class renders each item
 * class, and it binds the navigation bar's PointsHelper to the view model.
 */
using Android.Runtime;
using MvvmCross.Binding.BindingContext;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.ViewModels.Common;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.UI.Components.NavigationBar;

namespace TorbeZo.Android.Screens.Common;

[MvxTabLayoutPresentation]
[Register(nameof(MoreFragment))]
class MoreFragment : BaseMainListTabFragment<MoreViewModel>
{
    protected override void AddSelectors()
    {
        // With no list there is nothing to register selectors on, so the method returns and
        // changes nothing.
        if (List == null)
        {
            return;
        }
        
        List.AddSelector(typeof(MenuListView), typeof(MenuItem));
        List.AddSelector(typeof(EmptySpaceListView), typeof(EmptySpaceListItem));
    }

    protected override void Bind()
    {
        // The inherited bindings are set up first, and then this fragment's own set is applied.
        base.Bind();

        var set = CreateBindingSet();
        set.Bind(NavigationBar).For(nameof(NavigationBar.PointsHelper))
            .To(x => x.PointsHelper);
        set.Apply();
    }
}
