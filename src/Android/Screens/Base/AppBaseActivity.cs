/*
 * Builds every full screen's view tree in code and wires it to its view model with MvvmCross
 * bindings. OnCreate stacks an optional navigation bar, a hook for extra rows, a weighted content
 * area and the footer in one vertical column, then calls CreateView and Bind in that order, so
 * subclasses fill Content and bind after the fixed parts exist. The view fields stay null until
 * OnCreate has run. The back button and the system back key both end in the view model's C_Close,
 * and only where CanGoBack is true.
 */
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Core.UI;
using MvvmCross.Platforms.Android.Views;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Components.NavigationBar;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.Common;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels;

namespace TorbeZo.Android.Screens.Base;

/// <summary>
/// Base for full screens, the activity counterpart of AppBaseTabFragment: a navigation bar with
/// the title and, where the screen allows going back, a back button; then the content with the
/// loader and the screen notification over it; then the footer buttons.
/// </summary>
internal abstract class AppBaseActivity<TViewModel> : MvxActivity<TViewModel>, IAppBaseActivity
    where TViewModel : AppViewModel
{
    protected LinearLayout? Content;
    protected FooterButtonContainer? Footer;
    protected NavigationBar? NavigationBar;
    protected LoaderView? Loader;
    protected ScreenNotification? ScreenNotification;

    protected virtual FreedColor BackgroundColor => Colors.White;

    protected virtual Color StatusbarColor => Colors.TopBarColor.ToColor();

    /// <summary>
    /// Null leaves the navigation bar out.
    /// </summary>
    protected virtual FreedColor NavigationBarColor => Colors.TopBarColor;

    public Func<FreedColor>? GetMapColor { get; set; }

    protected override void OnCreate(Bundle? savedInstanceState)
    {
        // ViewModel is read only after this call, in the navigation bar check and in Bind.
        base.OnCreate(savedInstanceState);
        Window.SetStatusBarColor(StatusbarColor);

        // The root is a RelativeLayout so that a view added by AddBackgroundView sits behind the
        // main column, which is added after it.
        var root = ViewBuilder.CreateView<RelativeLayout>(this);
        SetBackgroundColor(root);
        AddBackgroundView(root);

        var main = ViewBuilder.CreateView<LinearLayout>(this);
        main.Orientation = Orientation.Vertical;
        root.AddView(main);

        // Both conditions must hold: a subclass can drop the bar by returning a null colour, and
        // the view model can hide it. With no view model, only the colour decides.
        if (NavigationBarColor is not null && ViewModel?.NavigationBarType != NavigationBarType.Hidden)
        {
            NavigationBar = ViewBuilder.CreateView<NavigationBar>(this, ViewBuilder.Match, ViewBuilder.Wrap);
            NavigationBar.SetBackgroundColor(NavigationBarColor.ToColor());
            main.AddView(NavigationBar);
        }

        AddAboveContent(main);

        // Height 0 with weight 1 makes the content area take whatever height the bar, the
        // AddAboveContent views and the footer leave.
        var contentParent = ViewBuilder.CreateView<RelativeLayout>(this, ViewBuilder.Match, 0);
        main.AddView(contentParent);
        contentParent.SetWeight(1);

        Content = ViewBuilder.CreateView<LinearLayout>(this);
        Content.Orientation = Orientation.Vertical;
        contentParent.AddView(Content);

        // Loader and ScreenNotification are added after Content in the same RelativeLayout, so
        // they draw over it, with the notification on top.
        Loader = ViewBuilder.CreateView<LoaderView>(this);
        contentParent.AddView(Loader);

        ScreenNotification = ViewBuilder.CreateView<ScreenNotification>(this);
        contentParent.AddView(ScreenNotification);

        Footer = ViewBuilder.CreateView<FooterButtonContainer>(this, ViewBuilder.Match, ViewBuilder.Wrap);
        main.AddView(Footer);

        SetContentView(root);

        // CreateView runs after SetContentView and before Bind, so views a subclass adds to
        // Content exist by the time an overridden Bind binds them.
        CreateView();
        Bind();
    }

    protected virtual void SetBackgroundColor(View view) => view.SetBackgroundColor(BackgroundColor.ToColor());

    protected virtual void AddBackgroundView(RelativeLayout layout)
    {
    }

    protected virtual void AddAboveContent(LinearLayout layout)
    {
    }

    public virtual void CreateView()
    {
    }

    public virtual void Bind()
    {
        var set = CreateBindingSet();

        if (NavigationBar is not null)
        {
            set.Bind(NavigationBar).For(v => v.Title).To(x => x.Title);
            // CanGoBack is read once here, so the back icon and command are not added later if it
            // turns true.
            if (ViewModel?.CanGoBack == true)
            {
                NavigationBar.LeftImage = Images.IconBack;
                set.Bind(NavigationBar).For(v => v.LeftCommand).To(x => x.C_Close);
            }
        }

        set.Bind(Footer).For(v => v.Commands).To(x => x.FooterCommands);

        // The converter turns the boolean into an Android visibility, so the loader shows only
        // while IsLoading is true.
        set.Bind(Loader)
            .For(v => v.Visibility)
            .To(x => x.IsLoading)
            .WithConversion(new Freed.Android.Base.Mvx.Converters.VisibilityConverter());

        set.Bind(ScreenNotification).For(v => v.DataContext).To(x => x.ScreenNotification);

        set.Bind(ScreenNotification)
            .For(v => v.Visibility)
            .To(x => x.HasScreenNotification)
            .WithConversion(new Freed.Android.Base.Mvx.Converters.VisibilityConverter());

        // None of the bindings above take effect until Apply. A subclass that overrides Bind needs
        // its own set and Apply, or a call to this base method.
        set.Apply();
    }

    public MvvmCross.Binding.BindingContext.MvxFluentBindingDescriptionSet<AppBaseActivity<TViewModel>, TViewModel> CreateBindingSet() =>
        this.CreateBindingSet<AppBaseActivity<TViewModel>, TViewModel>();

    /// <summary>
    /// Back goes through the view model, and does nothing where the screen does not allow it.
    /// </summary>
    public override void OnBackPressed()
    {
        // Base OnBackPressed is never called, so the system back key never closes the screen by
        // itself; closing is left to C_Close.
        if (ViewModel?.CanGoBack == true)
            ViewModel.C_Close?.Execute();
    }

    public void SetStatusBarColor(FreedColor color) => Window.SetStatusBarColor(color.ToColor());

    /// <summary>
    /// Only fine location is checked, so a coarse-only grant reads as not granted.
    /// </summary>
    public bool HasLocationPermission() =>
        CheckSelfPermission(global::Android.Manifest.Permission.AccessFineLocation) == global::Android.Content.PM.Permission.Granted;
}
