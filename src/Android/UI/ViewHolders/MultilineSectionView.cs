/*
 * Wraps a single MultiLineInputView as a list row and passes every field of the section item
 * straight to it. Title, error text, enabled state, value, placeholder, secure-input flag and
 * keyboard type are each bound by their string property name.
 */
using Android.Views;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Core.BL.Sections;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components;

namespace TorbeZo.Android.UI.ViewHolders
{
	class MultilineSectionView : BaseViewHolder<MultiLineSectionItem>
	{
		#region Fields

		private readonly MultiLineInputView _input;
		#endregion

		#region Constructors

		public MultilineSectionView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			// The vertical padding is half of HalfPadding using integer division, so an odd value
			// rounds down: for example, 5 gives 2.
			itemView.SetPadding(Dimensions.Padding, Dimensions.HalfPadding / 2);

			_input = ViewBuilder.CreateView<MultiLineInputView>(
				Context,
				ViewBuilder.Match,
				ViewBuilder.Wrap);
			itemView.AddView(_input);
		}
		#endregion

		#region Protected Methods

		protected override void Bind()
		{
			var set = this.CreateBindingSet<MultilineSectionView, MultiLineSectionItem>();

			// The targets are string names, so each must match a binding name that
			// MultiLineInputView supports; a misspelled name still compiles and only fails at
			// runtime.
			set.Bind(_input).For("Title").To(x => x.Title);
			set.Bind(_input).For("ErrorText").To(x => x.ErrorText);
			set.Bind(_input).For("Enabled").To(x => x.IsEnabled);
			set.Bind(_input).For("Text").To(x => x.Value);
			set.Bind(_input).For("Hint").To(x => x.Placeholder);
			set.Bind(_input).For("SecureInput").To(x => x.SecureInput);
			set.Bind(_input).For("KeyboardType").To(x => x.KeyboardType);

			set.Apply();
		}
		#endregion
	}
}
