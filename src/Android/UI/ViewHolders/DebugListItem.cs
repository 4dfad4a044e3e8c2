/*
 * Fallback row for any IListItem. It shows the item's full .NET type name in white text on a red
 * background, so the row's type is visible in the list.
 */
using Android.Widget;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Android.Utils;
using Freed.Core.BL.Contracts;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.ViewHolders
{
    public class DebugListItem : BaseViewHolder<IListItem>
    {
        private readonly TextView _title;

        public DebugListItem(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context) 
        {
            (itemView as LinearLayout).Orientation = Orientation.Vertical;
            // The red background makes these rows stand out from normal content.
            itemView.SetBackgroundColor(global::Android.Graphics.Color.Red);

            _title = ViewBuilder.CreateView<TextView>(Context, ViewBuilder.Match, ViewBuilder.Wrap);
            _title.SetFont(Fonts.RegularFont.ToFont());
            _title.SetSize(Fonts.P1FontSize);
            _title.SetTextColor(Colors.White.ToColor());

            itemView.AddView(_title);
        }

        /// <summary>
        /// Nothing is bound. The text is set directly in Update instead.
        /// </summary>
        protected override void Bind() { }

        public override void Update(IListItem data, int position, int total)
        {
            base.Update(data, position, total);

            // Update shows the runtime type, e.g. "TorbeZo.Core.BL.ListItems.InfoListItem", not
            // the declared IListItem.
            _title.Text = data.GetType().FullName;
        }
    }
}
