/*
 * Lays out fuel entries in a three-column grid with two rows per fuel. The first row holds the
 * icon, the title and the price; the second holds an outage message under the title and price
 * columns. Assigning Fuels with a different array reference rebuilds the whole grid, while null or
 * empty input hides it.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.UI;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.Common;
using Freed.Core.ViewModels.Helpers;
using Freed.Core.ViewModels.UI;
using GridLayout = Android.Widget.GridLayout;

namespace TorbeZo.Android.UI.Components;

internal class FuelGrid : GridLayout
{
    private FuelTypeHelper[] _fuels;

    public FuelGrid(Context context) : base(context)
        => RowCount = 3;

    public FuelTypeHelper[] Fuels
    {
        set
        {
            // The check compares references, so changing the items of the same array and assigning
            // it again does not rebuild the grid.
            if (_fuels == value) return;
            _fuels = value;
            BuildGrid();
        }
    }

    private void BuildGrid()
    {
        RemoveAllViews();

        if (_fuels == null || _fuels.Length == 0)
        {
            Visibility = ViewStates.Gone;
            return;
        }

        Visibility = ViewStates.Visible;

        // Two rows per fuel, which replaces the constructor's RowCount of 3. With 3 fuels there
        // are 6 rows, and fuel i uses rows 2i and 2i+1.
        RowCount = _fuels.Length * 2;
        ColumnCount = 3;

        for (var i = 0; i < _fuels.Length; i++)
        {
            // rowStart holds icon, title and price; messageRow, just below it, holds only the
            // outage text.
            var rowStart = i * 2;
            var messageRow = rowStart + 1;
            var fuel = _fuels[i];
            var hasOutage = fuel.HasOutage;

            // The icon spans both rows of its fuel in column 0. With an outage it is aligned to
            // the top, so it sits beside the title rather than midway between the title and the
            // message.
            var icon = new FuelTypeIcon(Context)
            {
                Url = fuel.FuelType.IconUrl,
                HasOutage = fuel.HasOutage,
                LayoutParameters = new LayoutParams(InvokeSpec(rowStart, 2, hasOutage ? TopAlighment : Center), InvokeSpec(0, Center))
                {
                    Width = Dimensions.IconSize30,
                    Height = Dimensions.IconSize30
                }
            };
            icon.SetMarginRight(Dimensions.HalfPadding);
            AddView(icon);

            var name = new TextView(Context)
            {
                Text = fuel.FuelType.Title,
                LayoutParameters = new LayoutParams(InvokeSpec(rowStart, hasOutage ? 1 : 2, Center), InvokeSpec(1, LeftAlighment))
                {
                    Width = ViewBuilder.Wrap,
                    Height = ViewBuilder.Wrap
                }
            };
            name.SetFont(Fonts.RegularFont.ToFont());
            name.SetTextColor(Colors.Black.ToColor());
            name.SetSize(Fonts.P1FontSize);
            AddView(name);

            // The price is hidden when empty but keeps the same row span as the title, so the two
            // stay aligned in column 2.
            var price = new TitleView(Context)
            {
                Visibility = string.IsNullOrEmpty(fuel.Price) ? ViewStates.Gone : ViewStates.Visible,
                Text = fuel.Price,
                Gravity = GravityFlags.CenterVertical | GravityFlags.Left,
                LayoutParameters = new LayoutParams(InvokeSpec(rowStart, hasOutage ? 1 : 2, Center), InvokeSpec(2, LeftAlighment))
                {
                    Width = ViewBuilder.Wrap,
                    Height = ViewBuilder.Wrap
                }
            };
            price.SetFont(Fonts.BoldFont.ToFont());
            price.SetMarginLeft(Dimensions.Padding);
            AddView(price);

            // The message spans columns 1 and 2 in the second row, under the title and price, and
            // is shown only for fuels with an outage.
            var info = new TextView(Context)
            {
                Visibility = hasOutage ? ViewStates.Visible : ViewStates.Gone,
                Text = fuel.Message,
                LayoutParameters = new LayoutParams(InvokeSpec(messageRow, Center), InvokeSpec(1, 2, LeftAlighment))
                {
                    Width = ViewBuilder.Wrap,
                    Height = ViewBuilder.Wrap
                }
            };
            info.SetFont(Fonts.RegularFont.ToFont());
            info.SetSize(Fonts.P1FontSize);
            info.SetTextColor(Colors.TextRed.ToColor());
            AddView(info);
        }
    }
}
