/*
 * Shows a section row with one full-width checkbox, inset horizontally by the standard padding.
 * Bind connects the checkbox's label to the item's Title and its checked state to the item's
 * Value.
 */
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Core.BL.Sections;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class CheckboxSectionView : BaseViewHolder<CheckboxSectionItem>
    {
        private readonly CheckboxView _checkbox;

        public CheckboxSectionView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            itemView.SetPadding(Dimensions.Padding, 0);

            _checkbox = ViewBuilder.CreateView<CheckboxView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);

            itemView.AddView(_checkbox);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<CheckboxSectionView, CheckboxSectionItem>();
            set.Bind(_checkbox).For("Text").To(x => x.Title);
            // No binding mode is named here, so Checked uses the default mode for that target.
            // Whether a tap writes back to Value depends on that default.
            set.Bind(_checkbox).For("Checked").To(x => x.Value);
            set.Apply();
        }
    }
}
