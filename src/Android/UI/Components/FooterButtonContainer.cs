/*
 * Shows a vertical stack of full-width buttons, one for each non-null command, and hides itself
 * when there is no such command. Assigning Commands rebuilds every button from scratch. A click on
 * any button is forwarded to the single OnButtonClick callback, which is not told which button was
 * pressed.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using Freed.Android.UI;
using Freed.Core.Commands;
using Command = TorbeZo.Core.Commands.Command;

namespace TorbeZo.Android.UI.Components;

public class FooterButtonContainer : LinearLayout
{
    public FooterButtonContainer(Context context) : base(context)
    {
        Visibility = ViewStates.Gone;
        Orientation = Orientation.Vertical;
        this.SetPadding(Dimensions.Padding);
    }

    public System.Action OnButtonClick { get; set; }

    public FreedCommand[] Commands
    {
        set
        {
            // Visible only when the array is non-null and holds at least one non-null entry. An
            // empty array makes All return true, so it stays Gone; [null, cmd] makes it Visible.
            Visibility = value != null && !value.All(i => i == null) ? ViewStates.Visible : ViewStates.Gone;
            // A new set of commands replaces the buttons of the previous one.
            RemoveAllViews();
            if (value == null) return;
            var count = 1;
            var commands = value.Where(i => i != null).ToArray();
            foreach (var command in commands)
            {
                // Command instances whose Type is anything other than Clear get the fixed button
                // height. Clear-type commands and any other FreedCommand type wrap their content
                // instead.
                var height = command is Command { Type: not ButtonType.Clear } ? Dimensions.ButtonHeight : ViewBuilder.Wrap;
                var view = ViewBuilder.CreateView<ButtonView>(Context, ViewBuilder.Match, height);
                // Detaching before attaching keeps exactly one OnClick handler on the view.
                view.Click -= OnClick;
                view.Click += OnClick;
                view.DataContext = command;
                // count starts at 1, so only the last button gets no bottom margin. With 3
                // commands the margins are half padding, half padding, then 0.
                view.SetMarginBottom(count == commands.Length ? 0 : Dimensions.HalfPadding);
                AddView(view);
                count++;
            }
        }
    }

    private void OnClick(object sender, EventArgs e)
    {
        OnButtonClick?.Invoke();
    }
}
