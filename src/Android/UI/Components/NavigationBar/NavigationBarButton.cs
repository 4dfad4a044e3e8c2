using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Contracts;
using Freed.Android.Base.Mvx.Converters;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.Commands;
using MvvmCross.Binding;
using MvvmCross.Binding.Attributes;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.Views;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Commands;
using TorbeZo.Core.UI;
using Freed.Core.UI;
using View = Android.Views.View;

namespace TorbeZo.Android.UI.Components.NavigationBar;

/// <summary>
/// Square 48dp-minimum button with an optional title and icon; click runs both command and action.
/// </summary>
class NavigationBarButton : LinearLayout, IFreedMvxBindable
{
    private readonly TitleView _title;
    private readonly FreedImageView _image;
    private FreedCommand? _clickCommand;
    
    public NavigationBarButton(Context context) : base(context)
    {
        this.CreateBindingContext();
        SetGravity(GravityFlags.Center);
        SetMinimumHeight(48.DpToPx());
        SetMinimumWidth(48.DpToPx());

        _title = ViewBuilder.CreateView<TitleView>(context, ViewBuilder.Wrap);
        _title.SetTextColor(Colors.White.ToColor());
        _title.SetSize(Fonts.H3FontSize);
        _title.SetMarginRight(4.DpToPx());
        _title.Visibility = ViewStates.Gone;
        AddView(_title);
        
        _image = ViewBuilder.CreateView<FreedImageView>(context, Dimensions.IconSize24);
        AddView(_image);
        _image.CenterInParent();
        
        // Removing first makes sure the handler is attached only once.
        Click -= OnClick;
        Click += OnClick;
    }

    private void OnClick(object? sender, EventArgs e)
    {
        // The command runs before the action; both run if both are set.
        ClickCommand?.Execute();
        ClickAction?.Invoke();
    }

    public FreedCommand? ClickCommand
    {
        get => _clickCommand;
        set
        {
            _clickCommand = value;

            // A Command with an icon replaces the current image; a null or iconless command keeps
            // it.
            if (value is Command command && command.Icon != null)
            {
                ImageSource = command.Icon;
            }
        }
    }
    public string? Title
    {
        set
        {
            // Null or empty text hides the title so the icon stays centred.
            _title.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
            _title.Text = value;
        }
    }
    
    public PointsHelper? PointsHelper
    {
        set
        {
            // The points icon is set even when value is null, though the binding is then skipped.
            _image.Image = Images.IconHappyPoints;
            DataContext = value;
        }
    }

    public Action? ClickAction { get; set; }
    
    public FreedImage ImageSource { set => _image.Image = value; }

    [MvxSetToNullAfterBinding]
    public object? DataContext
    {
        get => this.BindingContext?.DataContext;
        set
        {
            // Null is ignored, so clearing the context leaves the previous binding in place.
            if (value == null)
            {
                return;
            }
            
            // The previous bindings stop before the new context reaches them.
            this.ClearAllBindings();
            if (this.BindingContext != null)
            {
                this.BindingContext.DataContext = value;
            }
            
            // Builds a fresh binding set on every non-null assignment.
            CreatePointsBinding();
        }
    }
    
    public IMvxBindingContext? BindingContext { get; set; }

    private void CreatePointsBinding()
    {
        var set = this.CreateBindingSet<NavigationBarButton, PointsHelper>();
        set.Bind(_title).For("Text").To(x => x.DisplayPoints);
        // ShowPoints drives both title and icon, so both appear or hide together.
        set.Bind(_title).For("Visibility")
            .To(x => x.ShowPoints)
            .WithConversion(new VisibilityConverter());
        
        set.Bind(_image).For("Visibility")
            .To(x => x.ShowPoints)
            .WithConversion(new VisibilityConverter());
        set.Apply();
    }  
}
