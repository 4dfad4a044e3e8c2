/*
 * A list row that lays out two input fields side by side, each bound to one half of a
 * SplitInputSectionItem. The constructor gives both fields zero width and equal weight so that
 * they share the row width. Bind maps the same eight properties of LeftSectionItem and
 * RightSectionItem onto the left and right fields.
 */
using Android.Views;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components;
using TorbeZo.Core.BL.SectionItems;

namespace TorbeZo.Android.UI.ViewHolders;

internal class SplitInputSectionView : BaseViewHolder<SplitInputSectionItem>
{
    private readonly InputView _left;
    private readonly InputView _right;
    
    public SplitInputSectionView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        // The vertical padding is half of HalfPadding, so these rows are tighter than those using
        // HalfPadding.
        itemView.SetPadding(Dimensions.Padding, Dimensions.HalfPadding / 2);
        
        // Zero width with weight 1 lets the field take a share of the leftover width. With both
        // fields at weight 1, each gets half.
        _left = ViewBuilder.CreateView<InputView>(Context, 0, ViewBuilder.Wrap);
        // The inner margins of the two fields, each half of HalfPadding, add up to one HalfPadding
        // gap between them.
        _left.SetMarginRight(Dimensions.HalfPadding / 2);
        itemView.AddView(_left);
        _left.SetWeight(1f);

        _right = ViewBuilder.CreateView<InputView>(Context, 0, ViewBuilder.Wrap);
        _right.SetMarginLeft(Dimensions.HalfPadding / 2);
        itemView.AddView(_right);
        _right.SetWeight(1f);
    }

    protected override void Bind()
    {
        var set = this.CreateBindingSet<SplitInputSectionView, SplitInputSectionItem>();
            
        // Each path goes through LeftSectionItem, so the left field follows the nested item:
        // title, error, enabled state, value, hint, secure input, keyboard type and return action.
        set.Bind(_left).For(nameof(_left.Title)).To(x => x.LeftSectionItem.Title);
        set.Bind(_left).For(nameof(_left.ErrorText)).To(x => x.LeftSectionItem.ErrorText);
        set.Bind(_left).For(nameof(_left.Enabled)).To(x => x.LeftSectionItem.IsEnabled);
        set.Bind(_left).For(nameof(_left.Text)).To(x => x.LeftSectionItem.Value);
        set.Bind(_left).For(nameof(_left.Hint)).To(x => x.LeftSectionItem.Placeholder);
        set.Bind(_left).For(nameof(_left.SecureInput)).To(x => x.LeftSectionItem.SecureInput);
        set.Bind(_left).For(nameof(_left.KeyboardType)).To(x => x.LeftSectionItem.KeyboardType);
        set.Bind(_left).For(nameof(_left.Action)).To(x => x.LeftSectionItem.ReturnAction);

        // The right field binds the same eight properties from RightSectionItem.
        set.Bind(_right).For(nameof(_right.Title)).To(x => x.RightSectionItem.Title);
        set.Bind(_right).For(nameof(_right.Enabled)).To(x => x.RightSectionItem.IsEnabled);
        set.Bind(_right).For(nameof(_right.ErrorText)).To(x => x.RightSectionItem.ErrorText);
        set.Bind(_right).For(nameof(_right.Text)).To(x => x.RightSectionItem.Value);
        set.Bind(_right).For(nameof(_right.Hint)).To(x => x.RightSectionItem.Placeholder);
        set.Bind(_right).For(nameof(_right.SecureInput)).To(x => x.RightSectionItem.SecureInput);
        set.Bind(_right).For(nameof(_right.KeyboardType)).To(x => x.RightSectionItem.KeyboardType);
        set.Bind(_right).For(nameof(_right.Action)).To(x => x.RightSectionItem.ReturnAction);

        // Apply activates all sixteen bindings together.
        set.Apply();
    }
}
