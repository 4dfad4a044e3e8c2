/*
 * A subtitle list row with white title text; the base constructors have already built the title
 * and set its smaller size before this recolours it.
 */
using Android.Views;
using Freed.Android.Base.Mvx.Extensions;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders;

internal class FilterSubTitleListView : SubTitleListView
{
    public FilterSubTitleListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
    {
        Title.SetTextColor(Colors.White.ToColor());
    }
}
