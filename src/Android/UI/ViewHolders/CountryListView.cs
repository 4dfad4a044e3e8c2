/*
 * Shows a CountryListItem row using only what BaseListView provides, with no layout or bindings
 * added.
 */
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Core.BL.ListItems;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class CountryListView : BaseListView<CountryListItem>
    {
        public CountryListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
        }
    }
}
