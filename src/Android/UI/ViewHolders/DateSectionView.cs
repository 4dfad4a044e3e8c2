/*
 * Shows a date/time section row on top of BaseSectionView. It binds the item's DisplayValue and
 * its clear Command onto the base's Layout.
 */
using Freed.Core.BL.Sections;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class DateSectionView : BaseSectionView<DateTimeSectionItem>
    {
        public DateSectionView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        { }

        protected override void Bind()
        {
            // The base bindings are applied first; this set only adds the two date-specific ones.
            base.Bind();

            var set = this.CreateBindingSet<DateSectionView, DateTimeSectionItem>();
            set.Bind(Layout).For("DisplayValue").To(x => x.DisplayValue);
            set.Bind(Layout).For("ClearCommand").To(x => x.Command);
            set.Apply();
        }
    }
}
