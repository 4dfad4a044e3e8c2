using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.Commands;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.UI;
using Freed.Core.UI;
using View = Android.Views.View;

namespace TorbeZo.Android.UI.Components.NavigationBar;

/// <summary>
/// Top bar with a left button, centred title and a right button that can show loyalty points.
/// </summary>
class NavigationBar : RelativeLayout
{
    private readonly NavigationBarButton _left;
    private readonly LinearLayout _center;
    private readonly NavigationBarButton _right;
    private readonly TextView _title;
    
    public NavigationBar(Context context) : base(context)
    {
        SetBackgroundColor(Colors.TopBarColor.ToColor());
        this.SetPadding(Dimensions.HalfPadding, 0);
        
        _left = ViewBuilder.CreateView<NavigationBarButton>(context, ViewBuilder.Wrap);        
        AddView(_left);
        _left.AlignToParent(ViewProperties.XAlign.Start, ViewProperties.YAlign.Center);

        _center = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Match);
        // The 60dp side padding keeps the title clear of the buttons, which share the same parent
        // area.
        _center.SetPadding(60.DpToPx(), 0);
        _center.SetGravity(GravityFlags.Center);
        AddView(_center);
        // Added after _left so it draws over it; the padding leaves the left button's area
        // uncovered for touches.
        _center.CenterInParent();

        _title = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match);
        _title.SetFont(Fonts.BoldFont.ToFont());
        _title.SetTextColor(Colors.White.ToColor());
        _title.Gravity = GravityFlags.Center;
        _title.SetSize(Fonts.H3FontSize);
        // Extra left padding shifts the centred title slightly right.
        _title.SetPaddingLeft(Dimensions.Padding);

        _center.AddView(_title);
        
        _right = ViewBuilder.CreateView<NavigationBarButton>(context, ViewBuilder.Wrap);
        AddView(_right);
        _right.AlignToParent(ViewProperties.XAlign.End, ViewProperties.YAlign.Center);
    }

    public string? Title { set => _title.Text = value; }
    
    public FreedImage? LeftImage { set => _left.ImageSource = value; }
    
    public FreedCommand? LeftCommand { set => _left.ClickCommand = value; }
    public Action? LeftAction { set => _left.ClickAction = value; }
    
    public FreedCommand? RightCommand { set => _right.ClickCommand = value; }
    
    public string? LeftTitle { set => _left.Title = value; }
    
    /// <summary>
    /// Setting this turns the right button into a points counter with the points icon.
    /// </summary>
    public PointsHelper PointsHelper { set => _right.PointsHelper = value; }
    
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        // Height is always forced to NavigationBarHeight, whatever the parent asks for.
        var heightSpec =
            MeasureSpec.MakeMeasureSpec(Dimensions.NavigationBarHeight, MeasureSpecMode.Exactly);

        base.OnMeasure(widthMeasureSpec, heightSpec);
    }
}
