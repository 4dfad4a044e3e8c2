using Android.Content;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.Attributes;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Components.Tabs;

/// <summary>
/// Tab view showing an icon and bold white title side by side; icons swap with selection state.
/// </summary>
class CommonTab : OGTabItem
{
    public TabViewModelAttribute Attribute;
    
    private readonly FreedImageView _image;
    private readonly TextView _title;

    private global::Android.Graphics.Drawables.Drawable? _iconDefault;
    private global::Android.Graphics.Drawables.Drawable? _iconSelected;
    
    public CommonTab(Context context) : base(context)
    {
        SetGravity(global::Android.Views.GravityFlags.Center);
        
        _image = ViewBuilder.CreateView<FreedImageView>(Context, Dimensions.IconSize16);
        _image.SetMarginRight(Dimensions.HalfPadding);
        AddView(_image);
        
        _title = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Wrap);
        _title.SetTextColor(Colors.White.ToColor());
        _title.SetSize(Fonts.P1FontSize);
        _title.SetFont(Fonts.BoldFont.ToFont());
        AddView(_title);
    }

    public override void SetContent(TabViewModelAttribute attribute, int position)
    {
        Attribute = attribute;
        
        // Either icon may stay null when its name is missing; Selected then leaves the current
        // image unchanged.
        _iconDefault = attribute.TabIconName?.ToDrawable();
        _iconSelected = attribute.TabSelectedIconName?.ToDrawable();
        
        _title.Text = attribute.ViewModel?.Title;
    }

    public override bool Selected
    {
        set
        {
            // A null icon keeps whatever image was shown before, so an unselected tab can keep its
            // selected icon.
            var icon = value ? _iconSelected : _iconDefault;

            if (icon != null)
            {
                _image.SetImageDrawable(icon);
            }
        }
    }
}
