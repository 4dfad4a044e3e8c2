/*
 * Renders one OGInputSectionItem in a list as a single InputView. The constructor pads the item
 * view and adds the input once. Bind then links eight InputView properties to the item through one
 * MvvmCross binding set, so the item's title, error, state, value and keyboard settings flow into
 * the field.
 */
using Android.Views;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components;
using TorbeZo.Core.BL.SectionItems;
using MvvmCross.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders;

internal class InputSectionView : BaseViewHolder<OGInputSectionItem>
{
    private readonly InputView _input;

    public InputSectionView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        // The second padding value is HalfPadding halved, so a HalfPadding of 8 gives 4.
        itemView.SetPadding(Dimensions.Padding, Dimensions.HalfPadding / 2);
        _input = ViewBuilder.CreateView<InputView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
        itemView.AddView(_input);
    }

    protected override void Bind()
    {
        var set = this.CreateBindingSet<InputSectionView, OGInputSectionItem>();
        set.Bind(_input).For(v => v.Title).To(x => x.Title);
        set.Bind(_input).For(v => v.ErrorText).To(x => x.ErrorText);
        set.Bind(_input).For(v => v.Enabled).To(m => m.IsEnabled);
        set.Bind(_input).For(v => v.Text).To(x => x.Value);
        set.Bind(_input).For(v => v.Hint).To(x => x.Placeholder);
        set.Bind(_input).For(v => v.SecureInput).To(x => x.SecureInput);
        set.Bind(_input).For(v => v.KeyboardType).To(x => x.KeyboardType);
        set.Bind(_input).For(v => v.Action).To(x => x.ReturnAction);
        // None of the bindings declared above take effect until Apply runs, so the set must end
        // with it.
        set.Apply();
    }
}
