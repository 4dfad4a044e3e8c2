/*
 * Presents the home tab as a list, with no title, whose rows cover ClosesLocation entries,
 * subtitles, messages and spacing. Its navigation bar shows the display name and the points
 * helper. CreateView hooks a view model callback after the base setup, and Bind adds the bar
 * bindings after the base class's own.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Components.NavigationBar;
using TorbeZo.Android.UI.ViewHolders;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.ViewModels.Common;
using TorbeZo.Core.BL.SectionItems;

namespace TorbeZo.Android.Screens.Common;

[Register(nameof(HomeFragment))]
[MvxTabLayoutPresentation]
internal class HomeFragment : BaseMainListTabFragment<HomeViewModel>
{
    protected override bool ShowTitle => false;

    protected override void CreateView()
    {
        base.CreateView();

        // When the view model reports a ClosesLocation add, the list scrolls smoothly back to
        // position 0; the null check skips the scroll if List is null.
        ViewModel.OnClosesLocationAdd = () =>
        {
            List?.SmoothScrollToPosition(0);
        };
    }


    protected override void AddSelectors()
    {
        if (List == null)
            return;

        List.AddSelector(typeof(ClosesLocationListView), typeof(ClosesLocationListItem));
        List.AddSelector(typeof(SubTitleListView), typeof(SubTitleListItem));
        List.AddSelector(typeof(MessageListView), typeof(MessageResponse));
        List.AddSelector(typeof(EmptySpaceListView), typeof(EmptySpaceListItem));
    }

    protected override void Bind()
    {
        base.Bind();

        var set = CreateBindingSet();

        set.Bind(NavigationBar).For(x => x.LeftTitle).To(x => x.DisplayName);
        set.Bind(NavigationBar).For(x => x.PointsHelper).To(x => x.PointsHelper);

        set.Apply();
    }
}
