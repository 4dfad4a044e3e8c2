/*
 * Shows an InfoListItem as one full-width InfoTextView, inset horizontally by the standard
 * padding. The item's Title is bound to the view's Text.
 */
using Freed.Android.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Android.Common;
using TorbeZo.Android.UI.Views.Text;
using TorbeZo.Core.BL.ListItems;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class InfoListView : Freed.Android.Lists.Mvx.BaseViewHolder<InfoListItem>
    {
        private readonly InfoTextView _title;

        public InfoListView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            itemView.SetPadding(Dimensions.Padding, 0);

            _title = ViewBuilder.CreateView<InfoTextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);

            itemView.AddView(_title);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<InfoListView, InfoListItem>();
            // The item's Title, not any other text field, is what fills the info text view.
            set.Bind(_title).For(x => x.Text).To(x => x.Title);
            set.Apply();
        }
    }
}
