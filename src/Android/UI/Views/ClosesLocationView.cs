/*
 * Shows one location as a vertical stack: a title, a name row with a favorite icon button, address
 * and zip/city lines, a red service note and a command button. Each public member is a write-only
 * property that passes its value straight to a child view. The service note is the only part with
 * its own state. It is shown only when its flag is set and its text is non-empty, whichever of the
 * two is assigned first.
 */
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.Commands;
using Freed.Core.UI;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.UI;
using Orientation = Android.Widget.Orientation;

namespace TorbeZo.Android.UI.Views;

internal class ClosesLocationView : LinearLayout
{
    private readonly TitleView _title, _name;
    private readonly TextView _address, _zipAndCity;
    private readonly ButtonView _button;
    private readonly TextView _serviceNote;
    private readonly IconButton _favorite;
    
    /// <summary>
    /// Holds the requested visibility apart from the note text, so the two setters can run in
    /// either order.
    /// </summary>
    private bool _showServiceNote;

    public ClosesLocationView(Context context) : base(context)
    {
        Orientation = Orientation.Vertical;

        _title = ViewBuilder.CreateView<TitleView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        _title.SetMarginBottom(12.DpToPx());
        AddView(_title);
        _title.SetWeight(1);
        
        var nameLayout = ViewBuilder.CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        nameLayout.SetGravity(GravityFlags.Left | GravityFlags.CenterVertical);
        AddView(nameLayout);
        // Zero width with weight 1 lets the name take whatever room the favorite button leaves in
        // the row, so a long name cannot push the icon out.
        _name = ViewBuilder.CreateView<TitleView>(context, 0, ViewBuilder.Wrap);
        _name.SetTextColor(Colors.DarkGreen.ToColor());
        nameLayout.AddView(_name);
        _name.SetWeight(1);

        _favorite = ViewBuilder.CreateView<IconButton>(Context, Dimensions.IconSize24);
        // Hidden until a command is set as its data context.
        _favorite.Visibility = ViewStates.Gone;
        nameLayout.AddView(_favorite);

        _address = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        _address.SetTextColor(Colors.Black.ToColor());
        _address.SetFont(Fonts.RegularFont.ToFont());
        _address.SetSize(Fonts.P1FontSize);
        AddView(_address);
        
        _zipAndCity = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        _zipAndCity.SetTextColor(Colors.Black.ToColor());
        _zipAndCity.SetFont(Fonts.RegularFont.ToFont());
        _zipAndCity.SetSize(Fonts.P1FontSize);
        // This 4dp bottom margin and the button's 4dp top margin set the spacing around the
        // service note between them.
        _zipAndCity.SetMarginBottom(4.DpToPx());
        AddView(_zipAndCity);

        _serviceNote = ViewBuilder.CreateView<TextView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        _serviceNote.SetTextColor(Colors.TextRed.ToColor());
        _serviceNote.SetFont(Fonts.RegularFont.ToFont());
        _serviceNote.SetSize(Fonts.P1FontSize);
        _serviceNote.Visibility = ViewStates.Gone;
        AddView(_serviceNote);
        
        _button = ViewBuilder.CreateView<ButtonView>(context, ViewBuilder.Match, ViewBuilder.Wrap);
        _button.SetMarginTop(4.DpToPx());
        AddView(_button);
    }

    public FreedCommand FavoriteCommand
    {
        set => _favorite.DataContext = value;
    }
    
    public bool ShowServiceNote
    {
        set
        {
            _showServiceNote = value;
            UpdateServiceNoteState();
        }
    }
    
    public string ServiceNote
    {
        set
        {
            _serviceNote.Text = value;
            UpdateServiceNoteState();
        }
    }

    private void UpdateServiceNoteState()
    {
        // Example: ShowServiceNote true with a null or empty note keeps it Gone. Setting the note
        // text later makes it Visible without assigning the flag again.
        _serviceNote.Visibility = _showServiceNote && !string.IsNullOrEmpty(_serviceNote.Text) ? ViewStates.Visible : ViewStates.Gone;
    }   
    
    
    
    public string Title
    {
        set => _title.Text = value;
    }

    public string Name
    {
        set => _name.Text = value;
    }

    public FreedColor TitleColor
    {
        set
        {
            // Colors the name line, not the title. A null value leaves the current color
            // untouched, which is dark green at first.
            if(value == null)
                return;
            
            _name.SetTextColor(value.ToColor());
        }
    }

    public string Address
    {
        set => _address.Text = value;
    }
    
    public string ZipAndCity
    {
        set => _zipAndCity.Text = value;
    }

    public FreedCommand ButtonCommand
    {
        set => _button.DataContext = value;
    }
}
