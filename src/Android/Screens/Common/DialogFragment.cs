/*
 * Shows a centered message dialog as a white card with rounded corners, a close button in its
 * top-right corner, and a vertical stack of title, body text and footer buttons. CreateUI builds
 * the views and keeps three of them in fields. Bind then binds the title and body text, their
 * visibility through StringVisibilityConverter, and the footer's Commands, so it relies on
 * CreateUI having filled those fields. Both the close button and the footer buttons lead to Close.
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
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.UI;
using Freed.Android.UI;
using Freed.Android.UI.ViewProperties;
using Freed.Core.Contracts;
using Freed.Core.ViewModels;
using TorbeZo.Android.Common.ValueConverters;
using Freed.Core.Mvx;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Android.UI.Views.Images;
using Freed.Android.Utils;

namespace TorbeZo.Android.Screens.Common;

[MvxDialogFragmentPresentation]
internal class DialogFragment : AnimatedDialog<DialogViewModel>
{
    private TitleView _title;
    private TextView _body;
    private FooterButtonContainer _footerButtons;


    public override void Bind()
    {
        var set = CreateBindingSet();

        set.Bind(_title).For(x => x.Text).To(x => x.Title);
        set.Bind(_title).For(x => x.Visibility).To(x => x.Title).WithConversion<StringVisibilityConverter>();
        set.Bind(_body).For(x => x.Text).To(x => x.Body);
        set.Bind(_body).For(x => x.Visibility).To(x => x.Body).WithConversion<StringVisibilityConverter>();
        set.Bind(_footerButtons).For(x => x.Commands).To(x => x.Commands);

        set.Apply();
    }

    public override void CreateUI(Context? context)
    {

        if (Content == null)
            return;

        // A RelativeLayout lets the close button and the text stack be placed independently inside
        // one card, and the Padding margin keeps the card off the screen edges.
        var content = ViewBuilder
            .CreateView<RelativeLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap)
            .SetMargins(Dimensions.Padding);

        var background = new GradientDrawable();
        background.SetColor(Colors.White.ToColor());
        background.SetCornerRadius(10.DpToPx());

        content.Background = background;

        Content.AddView(content);

        var closeButton = ViewBuilder
            .CreateView<CloseImageView>(context, Dimensions.IconSize24);

        closeButton.Click -= OnClick;
        closeButton.Click += OnClick;

        closeButton.SetMargins(Dimensions.HalfPadding);

        content.AddView(closeButton);

        closeButton.AlignToParent(XAlign.Right, YAlign.Top);

        var top = ViewBuilder
           .CreateView<LinearLayout>(context, ViewBuilder.Match, ViewBuilder.Wrap)
           .SetOrientation(Orientation.Vertical);
        // DoublePadding on top and Padding at the bottom leave room above the title for the close
        // button, which shares the card's top edge.
        top.SetPadding(0, Dimensions.DoublePadding, 0, Dimensions.Padding);

        content.AddView(top);

        top.CenterInParent();


        _title = ViewBuilder
           .CreateView<TitleView>(context, ViewBuilder.Match, ViewBuilder.Wrap)
           .SetSize(Fonts.H3FontSize)
           .SetMargins(Dimensions.Padding, Dimensions.HalfPadding / 2, Dimensions.Padding, 0);

        top.AddView(_title);

        _body = ViewBuilder
           .CreateView<InfoTextView>(context, ViewBuilder.Match, ViewBuilder.Wrap)
           .SetMargins(Dimensions.Padding, Dimensions.HalfPadding / 2, Dimensions.Padding, 0);

        top.AddView(_body);

        _footerButtons = ViewBuilder
            .CreateView<FooterButtonContainer>(context, ViewBuilder.Match, ViewBuilder.Wrap);

        // Footer button clicks are routed to Close, so they dismiss the dialog just as the close
        // button does.
        _footerButtons.OnButtonClick = Close;

        top.AddView(_footerButtons);
    }
    private void OnClick(object? sender, EventArgs e)
    {
        Close();
    }
}
