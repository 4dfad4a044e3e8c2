/*
 * Renders a checkbox option with an optional group heading above it. The constructor stacks a
 * white title and an inverted-style checkbox vertically. Bind sends the item's Title and Value to
 * the checkbox and uses GroupName for both the heading's text and its visibility.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Components;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders
{
	class OGCheckboxSectionView : BaseViewHolder<OGCheckboxSectionItem>
	{
		#region Fields

		private readonly TitleView _title;
		private readonly CheckboxView _checkbox;
		#endregion

		#region Constructors

		public OGCheckboxSectionView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			itemView.SetPadding(Dimensions.Padding, 0);
			(itemView as LinearLayout).Orientation = Orientation.Vertical;

			_title = ViewBuilder.CreateView<TitleView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
			_title.SetTextColor(Colors.White.ToColor());
			_title.SetMarginBottom(Dimensions.HalfPadding);
			itemView.AddView(_title);

			_checkbox = ViewBuilder.CreateView<CheckboxView>(
				Context,
				ViewBuilder.Match,
				ViewBuilder.Wrap);
			// SetInvertedStyle is applied to the checkbox before it is added to the item view.
			_checkbox.SetInvertedStyle();
			itemView.AddView(_checkbox);
		}
		#endregion

		#region Protected Methods

		protected override void Bind()
		{
			var set = this.CreateBindingSet<OGCheckboxSectionView, OGCheckboxSectionItem>();

			// The item's Title becomes the checkbox label, not the heading; the heading text comes
			// from GroupName below.
			set.Bind(_checkbox).For("Text").To(x => x.Title);
			set.Bind(_checkbox).For("Checked").To(x => x.Value);

			set.Bind(_title).For(v => v.Text).To(x => x.GroupName);
			// The heading's visibility is derived from the same GroupName string through
			// StringVisibilityConverter, so whether the heading shows depends on that value.
			set.Bind(_title).For("Visibility").To(x => x.GroupName).WithConversion(
				new TorbeZo.Android.Common.ValueConverters.StringVisibilityConverter(),
				null);

			set.Apply();
		}
		#endregion
	}
}
