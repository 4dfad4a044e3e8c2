/*
 * Draws a dropdown-like input: an optional title above a bordered white box. The box holds an
 * icon, a one-line text, a clear button, a chevron and an optional extra button. The setters for
 * placeholder, display value, selected item and clear command each store their value and call
 * UpdateText, which combines them into the text, its color, the clear button's visibility and the
 * icon URL. LocationPlaceHolderView is a variant with the chevron hidden and a search image as the
 * icon placeholder.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.UI.ViewProperties;
using Freed.Android.Utils;
using Freed.Core.BL.Contracts;
using Freed.Core.Commands;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.Contracts;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Views;

internal class LocationPlaceHolderView : SectionPlaceholderView
{
    public LocationPlaceHolderView(Context context) : base(context)
    {
        // Hides the chevron and sets the search image as the left icon's placeholder, reaching it
        // through the protected _leftIcon field.
        HideDropDown = true;
        _leftIcon.PlaceHolder = TorbeZo.Core.UI.Images.IconSearch;
        _leftIcon.SetPlaceHolder();
    }
}

internal class SectionPlaceholderView : LinearLayout
{
    private readonly TitleView _title;
    protected readonly GlideImageView _leftIcon;
    private readonly TextView _placeHolder;
    private readonly IconButton _clear, _button;

    private readonly ChevronDownView _image;
    
    private string _placeHolderText;
    private string _displayValue;
    /// <summary>
    /// The selected item wins over _displayValue. _placeHolderText is shown only when both are
    /// empty.
    /// </summary>
    private IListItem _value;

    public SectionPlaceholderView(Context context) : base(context)
    {
        Orientation = Orientation.Vertical;

        _title = ViewBuilder.CreateView<TitleView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        _title.SetMarginBottom(4.DpToPx());
        _title.Visibility = ViewStates.Gone;
        AddView(_title);
        
        var layout = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, Dimensions.ButtonHeight);
        AddView(layout);

        var g = new GradientDrawable();
        g.SetColor(Colors.White.ToColor());
        g.SetCornerRadius(Dimensions.CornerRadius);
        g.SetStroke(1.DpToPx(),Colors.Border.ToColor());
        layout.Background = g;
        
        layout.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
        layout.SetPadding(Dimensions.HalfPadding, 0);
        
        _leftIcon = ViewBuilder.CreateView<GlideImageView>(Context, Dimensions.IconSize26);
        _leftIcon.Visibility = ViewStates.Gone;
        _leftIcon.SetMarginRight(8.DpToPx());
        layout.AddView(_leftIcon);

        // Zero width with weight 1 fills the space between the icon and the trailing buttons. One
        // line with an end ellipsis keeps long values from wrapping.
        _placeHolder = ViewBuilder.CreateView<TextView>(context, 0, ViewBuilder.Wrap);
        _placeHolder.SetMaxLines(1);
        _placeHolder.Ellipsize = global::Android.Text.TextUtils.TruncateAt.End;
        _placeHolder.SetTextColor(Colors.InputPlaceholderColor.ToColor());
        _placeHolder.SetFont(Fonts.RegularFont.ToFont());
        _placeHolder.SetSize(Fonts.P1FontSize);
        layout.AddView(_placeHolder);
        _placeHolder.SetWeight(1);
        
        _clear = ViewBuilder.CreateView<IconButton>(context, Dimensions.IconSize24);
        _clear.Visibility = ViewStates.Gone;
        layout.AddView(_clear);
        
        _image = ViewBuilder.CreateView<ChevronDownView>(context, Dimensions.IconSize24);
        layout.AddView(_image);

        _button = ViewBuilder.CreateView<IconButton>(context, Dimensions.IconSize24);
        _button.Visibility = ViewStates.Gone;
        _button.SetMarginLeft(5.DpToPx());
        layout.AddView(_button);
    }

    public string Placeholder
    {
        set
        {
            _placeHolderText = value;
            UpdateText();
        }
    }

    public string Title
    {
        set
        {
            // A null or empty title hides the title row entirely, so no 4dp gap is left above the
            // box.
            _title.Visibility = string.IsNullOrEmpty(value) ? ViewStates.Gone : ViewStates.Visible;
            _title.Text = value;
        }
    }

    public string DisplayValue
    {
        set
        {
            _displayValue = value;
            UpdateText();   
        }
    }
    
    public IListItem Value
    {
        set
        {
            _value = value;
            UpdateText();
        }
    }

    public bool HideDropDown
    {
        set => _image.Visibility = value ? ViewStates.Gone : ViewStates.Visible;   
    }

    public FreedCommand ClearCommand
    {
        set
        {
            _clear.DataContext = value;
            // UpdateText shows the clear button by the same rule whatever the binding order.
            UpdateText();
        }
    }

    public FreedCommand ButtonCommand
    {
        set => _button.DataContext = value;
    }

    /// <summary>
    /// Rerun after any of placeholder, display value, item or clear command changes so they stay
    /// consistent whatever the binding order.
    /// </summary>
    private void UpdateText()
    {
        // A set item counts even if its title is empty, while a display value counts only when it
        // is non-empty.
        var hasTextOrValue = _value != null || !string.IsNullOrEmpty(_displayValue);
            
        // The clear button appears only when there is both a command and something to clear.
        _clear.Visibility = _clear.DataContext != null && hasTextOrValue ? ViewStates.Visible : ViewStates.Gone;

        // Example: an item titled A shows A in black. With no item, display value B shows B. With
        // neither, the placeholder shows in the placeholder color.
        _placeHolder.Text = hasTextOrValue ? _value != null ? _value.Title : _displayValue : _placeHolderText;
        _placeHolder.SetTextColor(hasTextOrValue ? Colors.Black.ToColor() : Colors.InputPlaceholderColor.ToColor());

        // Only IIconListItem items with a non-empty IconUrl supply an icon. A null IconUrl fails
        // the pattern too, and every other case sets the URL to an empty string.
        var hasIconUrl = _value is IIconListItem { IconUrl.Length: > 0 };
        _leftIcon.Url = hasIconUrl ? ((IIconListItem)_value).IconUrl : string.Empty;
    }
}
