/*
 * Displays a LocationSectionItem as a LocationPlaceHolderView that is added once in the
 * constructor. Bind wires the view's value, title and placeholder text, plus two commands: the
 * view's button runs the item's SearchCommand, and its clear action runs the item's Command.
 */
using Android.Views;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.BL.SectionItems;
using MvvmCross.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class LocationListView : BaseViewHolder<LocationSectionItem>
    {
        private readonly LocationPlaceHolderView _layout;

        public LocationListView(ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            itemView.SetPadding(Dimensions.Padding, Dimensions.HalfPadding / 2);
            _layout = ViewBuilder.CreateView<LocationPlaceHolderView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            itemView.AddView(_layout);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<LocationListView, LocationSectionItem>();
            // These bindings name their target properties by string, so renaming a
            // LocationPlaceHolderView property breaks them only at run time, not at compile time.
            set.Bind(_layout).For("Value").To(m => m.Value);
            set.Bind(_layout).For("Title").To(m => m.Title);
            set.Bind(_layout).For("Placeholder").To(m => m.Placeholder);
            set.Bind(_layout).For("ButtonCommand").To(m => m.SearchCommand);
            set.Bind(_layout).For("ClearCommand").To(m => m.Command);
            set.Apply();
        }
    }
}
