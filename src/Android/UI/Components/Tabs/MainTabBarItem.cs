using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx;
using Freed.Android.Base.Mvx.Contracts;
using Freed.Android.Base.Mvx.Converters;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Messages;
using Freed.Core.Attributes;

namespace TorbeZo.Android.UI.Components.Tabs;

/// <summary>
/// Tab item with a rounded background that turns dark green when selected, and an orange dot bound
/// to unread messages.
/// </summary>
class MainTabBarItem : OGTabItem, IFreedMvxBindable
{
    public int Position { get; private set; }
    public TabViewModelAttribute Attribute { get; set; }

    private readonly FreedImageView _icon;
    private readonly View _indicator;

    private Drawable? _iconDefault;
    private Drawable? _iconSelected;
    
    public MainTabBarItem(Context context) : base(context)
    {
        // The binding context must exist before DataContext is set, otherwise the assignment is
        // skipped.
        this.CreateBindingContext();

        var backgroundView = ViewBuilder.CreateView<RelativeLayout>(context);
        AddView(backgroundView);
        
        var shape = new GradientDrawable();
        shape.SetCornerRadius(Dimensions.CornerRadius);
        Background = shape;

        SetMinimumHeight(50.DpToPx());
        SetGravity(GravityFlags.Center);
       
        _icon = ViewBuilder.CreateView<FreedImageView>(context, Dimensions.IconSize24);
        backgroundView.AddView(_icon);
        backgroundView.CenterInParent(_icon);
        
        var indicatorShape = new GradientDrawable();
        indicatorShape.SetCornerRadius(4.DpToPx());
        indicatorShape.SetColor(Colors.Orange.ToColor());
  
        _indicator = ViewBuilder.CreateView<View>(context, 8.DpToPx());
        _indicator.Visibility = ViewStates.Gone;
        _indicator.Background = indicatorShape;
        backgroundView.AddView(_indicator);
        backgroundView.CenterInParent(_indicator);

        // Shifts the dot up 7dp and right 9dp from the centred icon so it sits on the icon's
        // upper-right corner.
        _indicator.TranslationY = -7f.DpToPx();
        _indicator.TranslationX = 9.DpToPx();
    }
    
    public override void SetContent(TabViewModelAttribute attribute, int position)
    {
        Position = position;

        // Unlike CommonTab, both icon names are dereferenced here without a null check.
        _iconDefault = attribute.TabIconName.ToDrawable();
        _iconSelected = attribute.TabSelectedIconName.ToDrawable();
        Attribute = attribute;

        // Only list view models get a DataContext, so the unread dot stays hidden for other tabs.
        if (attribute.ViewModel is ListViewModel)
        {
            DataContext = attribute.ViewModel;
        }
    }

    public override bool Selected
    {
        set
        {
            var icon = value ? _iconSelected : _iconDefault;
            
            if (icon != null)
            {
                _icon.SetImageDrawable(icon);
            }
            
            // Background was set to a GradientDrawable in the constructor; the pattern match just
            // guards that.
            if (Background is GradientDrawable shape)
            {
                shape.SetColor(
                value
                    ? Colors.DarkGreen.ToColor()
                    : Colors.White.ToColor());
            }
        }
    }
    
    public object? DataContext
    {
        get => this.BindingContext?.DataContext;
        set
        {
            if (this.BindingContext != null)
            {
                this.BindingContext.DataContext = value;
            }
            
            // Each assignment builds a new binding set, so setting DataContext repeatedly adds
            // bindings again.
            CreateMessageBinding();
        }
    }
    public IMvxBindingContext? BindingContext { get; set; }
    
    private void CreateMessageBinding()
    {
        var set = this.CreateBindingSet<MainTabBarItem, ListViewModel>();
        // HasUnreadMessages is converted to Visible or Gone for the dot.
        set.Bind(_indicator).For("Visibility").To(x => x.HasUnreadMessages).WithConversion(new VisibilityConverter());
        set.Apply();
    }
}
