using Android.Content;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.Attributes;
using Freed.Core.ViewModels;
using TorbeZo.Android.Common;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels;
using TorbeZo.Core.ViewModels.Shop;

namespace TorbeZo.Android.UI.Components.Tabs;

/// <summary>
/// Shop category tab whose title turns bold when selected; content comes from SetViewModel, not the
/// tab attribute.
/// </summary>
class ShopTab : OGTabItem
{
    private readonly TextView _title;

    public ShopTab(Context context) : base(context)
    {
        this.SetPadding(Dimensions.HalfPadding, 0);
        SetGravity(global::Android.Views.GravityFlags.Center);

        _title = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Wrap);
        _title.SetTextColor(Colors.Black.ToColor());
        _title.SetSize(Fonts.H3FontSize);
        _title.SetFont(Fonts.RegularFont.ToFont());
        AddView(_title);
    }

    public ViewModel? ViewModel { get; private set; }
    
    public void SetViewModel(ViewModel viewModel)
    {
        ViewModel = viewModel;
        // viewModel must not be null; Title is read directly.
        _title.Text = viewModel.Title;
    }

    public override void SetContent(TabViewModelAttribute attribute, int position)
    {
        // We control ViewModel by SetViewModel method
    }

    public override bool Selected
    {
        get => base.Selected;
        set
        {
            // Keeps the base selected state while switching the title font.
            base.Selected = value;
            _title.SetFont(value ? Fonts.BoldFont.ToFont() : Fonts.RegularFont.ToFont());
        }
    }
}
