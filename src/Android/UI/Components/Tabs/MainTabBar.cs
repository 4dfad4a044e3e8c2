using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Freed.Android.Base.Mvx.Extensions;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Components.Tabs;

/// <summary>
/// Fixed-width tab bar whose indicator sits at the top edge.
/// </summary>
internal class MainTabBar : OGTabLayout<MainTabBarItem>
{
    public MainTabBar(Context context) : base(context)
    {
        this.SetBackgroundColor(Color.Transparent);
        SetSelectedTabIndicatorColor(Colors.TabBarSelected.ToColor());
        SetSelectedTabIndicatorGravity(IndicatorGravityTop);
        SetTabRippleColorResource(global::Android.Resource.Color.Transparent);
        TabMode = ModeFixed;
        TabGravity = GravityFill;
        // An empty ShapeDrawable replaces the default indicator shape, so the indicator colour set
        // above has no visible bar.
        var drawable = new ShapeDrawable();

        SetSelectedTabIndicator(drawable);
    }
}
