/*
 * Shows the contents of a notice dialog as a nested vertical list inside one row. The constructor
 * registers which holder class renders each item type, and Bind feeds the helper's Sections into
 * the list's ItemsSource. The nested list then builds its own rows using the mappings registered
 * here.
 */
using Android.Views;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.UI.Components.Lists;
using TorbeZo.Core.BL.Helpers;

namespace TorbeZo.Android.UI.ViewHolders
{
	class NoticeDialogHelperView : BaseViewHolder<NoticeDialogHelper>
	{
		#region Fields

		private readonly VerticalListView _list;
		#endregion

		#region Constructors

		public NoticeDialogHelperView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
		{
			_list = ViewBuilder.CreateView<VerticalListView>(
				Context,
				ViewBuilder.Match,
				ViewBuilder.Wrap);
			// The nested list is given this holder's binding context before any items reach it
			// through ItemsSource.
			_list.BindingContext = BindingContext;

			// Each selector maps an item type to the holder class that renders it; these four
			// mappings are the only ones registered for this list.
			_list.AddSelector(typeof(TextListView), typeof(TorbeZo.Core.BL.ListItems.TextListItem));
			_list.AddSelector(typeof(ImageListView), typeof(TorbeZo.Core.BL.ListItems.ImageListItem));
			_list.AddSelector(typeof(EmptySpaceListView), typeof(TorbeZo.Core.BL.ListItems.EmptySpaceListItem));
			_list.AddSelector(typeof(ButtonSectionView), typeof(Freed.Core.BL.Sections.ButtonSectionItem));

			itemView.AddView(_list);
		}
		#endregion

		#region Protected Methods

		protected override void Bind()
		{
			var set = this.CreateBindingSet<NoticeDialogHelperView, NoticeDialogHelper>();

			set.Bind(_list).For("ItemsSource").To(x => x.Sections);

			set.Apply();
		}
		#endregion
	}
}
