/*
 * Shows a section row made of one full-width button, inset by the standard padding. Bind sets the
 * section item's Command as the button's data context, so the ButtonView reads what it shows from
 * the command object.
 */
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Core.BL.Sections;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class ButtonSectionView : BaseViewHolder<ButtonSectionItem>
    {
        private readonly ButtonView _button;

        public ButtonSectionView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            itemView.SetPadding(Dimensions.Padding, 0);

            _button = ViewBuilder.CreateView<ButtonView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);

            itemView.AddView(_button);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<ButtonSectionView, ButtonSectionItem>();
            // The button's DataContext becomes the command object rather than the section item, so
            // the ButtonView's own bindings resolve against that command.
            set.Bind(_button).For("DataContext").To(x => x.Command);
            set.Apply();
        }
    }
}
