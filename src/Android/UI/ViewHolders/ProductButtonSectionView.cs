/*
 * Wraps a full-width ButtonView in a white, padded container and hands the section's command to
 * the button. The container keeps the same outer horizontal padding as the other white product
 * detail rows.
 */
using Android.Content;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Core.BL.Sections;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components.Buttons;
using TorbeZo.Core.UI;
using static Freed.Android.UI.ViewBuilder;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class ProductButtonSectionView : BaseViewHolder<ButtonSectionItem>
    {
        readonly ButtonView _button;

        public ProductButtonSectionView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            // The outer horizontal HalfPadding sets the side margins. The container's padding on
            // all sides forms the white box around the button.
            itemView.SetPadding(Dimensions.HalfPadding, 0);

            var container = CreateView<LinearLayout>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.SetPadding(Dimensions.HalfPadding);
            container.SetBackgroundColor(Colors.White.ToColor());
            itemView.AddView(container);
            
            _button = CreateView<ButtonView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            container.AddView(_button);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<ProductButtonSectionView, ButtonSectionItem>();
            // The Command object itself becomes the button's DataContext, so the ButtonView
            // resolves its own bindings against the command rather than against the section item.
            set.Bind(_button).For("DataContext").To(x => x.Command);
            set.Apply();
        }
    }
}
