/*
 * Shows one option of a radio section, driven entirely by binding. The RadioButton's text comes
 * from Title. The item's Value goes through the write-only Value property, which sets the checked
 * state and restyles the text colour, font, tint and highlight to match.
 */
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;
using Freed.Android.UI;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.Utils;
using Freed.Core.BL.Sections;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Core.UI;
using static Freed.Android.UI.ViewBuilder;

namespace TorbeZo.Android.UI.ViewHolders
{
    public class RadioSectionView : BaseViewHolder<RadioSectionItem>
    {
        readonly RadioButton _radio;

        public RadioSectionView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            itemView.SetPadding(Dimensions.Padding, 0);

            _radio = CreateView<RadioButton>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _radio.SetPaddingLeft(Dimensions.HalfPadding);
            _radio.SetSize(Fonts.P1FontSize);
            // Because the button is not clickable, it cannot toggle itself, and its checked state
            // changes only through the Value setter.
            _radio.Clickable = false;
            itemView.AddView(_radio);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<RadioSectionView, RadioSectionItem>();
            set.Bind(_radio).For("Text").To(x => x.Title);
            set.Bind(this).For("Value").To(x => x.Value);
            set.Apply();
        }

        public bool Value
        {
            set
            {
                // For example, true gives a checked button in bold DarkGreen with a DarkGreen
                // tint, and false gives an unchecked one in regular TextGray.
                _radio.Checked = value;
                _radio.SetTextColor(value ? Colors.DarkGreen.ToColor() : Colors.TextGray.ToColor());
                _radio.SetFont(value ? Fonts.BoldFont.ToFont() : Fonts.RegularFont.ToFont());

                var color = value ? Colors.DarkGreen.ToColor() : Colors.TextGray.ToColor();
                // ButtonTintList exists only from Lollipop (API 21) onward, so on older devices
                // the radio circle keeps its default colour.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
                    _radio.ButtonTintList = ColorStateList.ValueOf(color);

                _radio.SetHighlightColor(color);
            }
        }
    }
}
