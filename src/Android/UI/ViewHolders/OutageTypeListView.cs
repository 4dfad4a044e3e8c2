/*
 * Reuses the base titled row with chevron and divider for OutageTypeResponse items and adds no
 * views or bindings of its own. The title comes from IListItem.Title through the base Bind.
 */
using Android.Views;
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Android.UI.Views.Images;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders
{
	class OutageTypeListView : BaseListView<OutageTypeResponse>
	{
		#region Constructors

		public OutageTypeListView(ViewGroup itemView, IMvxAndroidBindingContext context)
			: base(itemView, context)
		{
		}
		#endregion
	}
}
