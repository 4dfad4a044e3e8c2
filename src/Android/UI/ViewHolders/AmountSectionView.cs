/*
 * Builds a list row that lays out a minus button, an integer input field and a plus button across
 * a white, padded strip, and binds them to an AmountSectionItem. The constructor only creates and
 * arranges the views. Bind connects each button's DataContext to the item's C_Subtract or C_Add,
 * shows the item's Value as text in the input, and hands the input the item's C_Set as its
 * SetCommand.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Core;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.Common.ValueConverters;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders;

internal class AmountSectionView : BaseViewHolder<AmountSectionItem>
{
    private readonly IconButton _add;
    private readonly InputView _input;
    private readonly IconButton _minus;

    public AmountSectionView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        itemView.SetPadding(Dimensions.HalfPadding, 0);
        var backgroundView = ViewBuilder.CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        backgroundView.SetPadding(Dimensions.HalfPadding);
        backgroundView.SetBackgroundColor(Colors.White.ToColor());
        backgroundView.SetGravity(GravityFlags.CenterVertical | GravityFlags.Left);
        itemView.AddView(backgroundView);

        // The same GradientDrawable object becomes the background of both buttons, so any change
        // made to it later shows on both.
        var gradientDrawable = new global::Android.Graphics.Drawables.GradientDrawable();
        gradientDrawable.SetCornerRadius(Dimensions.CornerRadius);
        gradientDrawable.SetStroke(1.DpToPx(), Colors.Orange.ToColor());

        // The LinearLayout keeps its default horizontal orientation, so the order of AddView calls
        // (minus, input, add) is the order the views appear from left to right.
        _minus = ViewBuilder.CreateView<IconButton>(Context, Dimensions.IconSize40);
        _minus.Background = gradientDrawable;
        _minus.IconColor = Colors.Black.ToColor();
        backgroundView.AddView(_minus);

        _input = ViewBuilder.CreateView<InputView>(Context, 80.DpToPx(), 40.DpToPx());
        _input.KeyboardType = KeyboardType.Integer;
        _input.SetMargins(Dimensions.HalfPadding, 0);
        backgroundView.AddView(_input);

        _add = ViewBuilder.CreateView<IconButton>(Context, Dimensions.IconSize40);
        _add.Background = gradientDrawable;
        _add.IconColor = Colors.Black.ToColor();
        backgroundView.AddView(_add);
    }

    protected override void Bind()
    {
        var set = this.CreateBindingSet<AmountSectionView, AmountSectionItem>();

        set.Bind(_add).For(nameof(_add.DataContext)).To(x => x.C_Add);

        set.Bind(_minus).For(nameof(_minus.DataContext)).To(x => x.C_Subtract);

        // OneWay means this binding does not write typed text back into Value. Input reaches the
        // item through the C_Set binding on the next line, and IntToStringConverter turns the int
        // into display text.
        set.Bind(_input).For(nameof(_input.Text)).To(x => x.Value).OneWay().WithConversion(new IntToStringConverter());
        set.Bind(_input).For(nameof(_input.SetCommand)).To(x => x.C_Set);

        // None of the bindings in the set take effect until Apply runs.
        set.Apply();
    }
}
