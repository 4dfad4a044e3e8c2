using Android.Content;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Core.Attributes;
using MvvmCross.ViewModels;

namespace TorbeZo.Android.UI.Components.Tabs;

class ShopTabBarLayout : OGTabLayout<ShopTab>
{
    public ShopTabBarLayout(Context context) : base(context)
    {
        TabMode = ModeScrollable;
        SetTabRippleColorResource(global::Android.Resource.Color.Transparent);
        this.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
        // Null removes the indicator entirely; selection is shown only by the bold title.
        SetSelectedTabIndicator(null);
    }

    protected override ShopTab CreateCustomView(TabViewModelAttribute attribute, MvxViewModelRequest viewModelRequest, int position, int total)
    {
        var view = ViewBuilder.CreateView<ShopTab>(Context);
        // Only instance requests carry a view model; other requests leave the tab untitled.
        if(viewModelRequest is MvxViewModelInstanceRequest instanceRequest)
        {
            view.SetViewModel(instanceRequest.ViewModelInstance as Freed.Core.ViewModels.ViewModel);
        }
        return view;
    }
}
