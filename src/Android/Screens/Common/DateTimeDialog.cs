/*
 * Shows a bottom-anchored panel for picking a date and time: a header row with a title and a close
 * button, a date picker, and a footer of command buttons. CreateUI builds these views and stores
 * the picker, title and footer in fields. Bind then binds those fields to CurrentDateTime, Title
 * and FooterCommands, so CreateUI must run first. Tapping the close button calls Close through
 * OnClick.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using TorbeZo.Android.Common;
using TorbeZo.Android.Screens.Base;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Components.DatePicker;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using Freed.Android.UI;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Common;
using Freed.Android.Utils;
using Freed.Core.BL;
using TorbeZo.Core.ViewModels.Locations;
using Freed.Android.Base.Mvx.Extensions;
using TorbeZo.Core;

namespace TorbeZo.Android.Screens.Common;

[MvxDialogFragmentPresentation]
internal class DateTimeDialog : AnimatedDialog<DateTimeViewModel>
{
    private OGDatePicker _datePicker;
    private FooterButtonContainer _footer;
    private TitleView _title;


    public override void Bind()
    {
        var set = CreateBindingSet();

        set.Bind(_datePicker).For(x => x.Value).To(x => x.CurrentDateTime);
        set.Bind(_title).For(x => x.Text).To(x => x.Title);
        set.Bind(_footer).For(x => x.Commands).To(x => x.FooterCommands);

        set.Apply();
    }

    public override void CreateUI(Context? context)
    {
        if (Content == null)
            return;

        Content.SetGravity(GravityFlags.Bottom | GravityFlags.CenterHorizontal);
        var background = new GradientDrawable();
        // The first two radii are 10 dp and the last two are zero, so the panel, resting on the
        // screen bottom, keeps a square bottom edge.
        background.SetCornerRadii(10.DpToPx(), 10.DpToPx(), 0, 0);
        background.SetColor(Colors.White.ToColor());

        var body = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap)
          .SetOrientation(Orientation.Vertical)
          .SetBackground(background)
          .AddTo(Content);


        var top = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap)
         .SetPadding(Dimensions.Padding, Dimensions.HalfPadding)
         .SetGravity(GravityFlags.CenterVertical | GravityFlags.Left)

         .AddTo(body);

        // Zero width with weight 1 makes the title take whatever row width the IconSize24 close
        // button leaves, which pushes that button to the right edge.
        _title = ViewBuilder.CreateView<TitleView>(Context, 0, ViewBuilder.Wrap)
            .AddTo(top)
            .SetWeight(1);

        var closeButton = ViewBuilder.CreateView<CloseImageView>(Context, Dimensions.IconSize24);
        // Removing the handler before adding it leaves OnClick attached exactly once to this
        // button.
        closeButton.Click -= OnClick;
        closeButton.Click += OnClick;


        top.AddView(closeButton);

        _datePicker = ViewBuilder
            .CreateView<OGDatePicker>(Context, ViewBuilder.Match, ViewBuilder.Wrap)
            .AddTo(body);

        _footer = ViewBuilder
          .CreateView<FooterButtonContainer>(Context, ViewBuilder.Match, ViewBuilder.Wrap)
          .AddTo(body);

    }
    private void OnClick(object? sender, EventArgs e)
    {
        Close();
    }
}
