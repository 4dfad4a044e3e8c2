/*
 * Shows one centred image, which comes either from a URL loaded with Glide or from a FreedImage
 * converted to a drawable. Bind routes both item properties to this holder's write-only setters,
 * which update the same ImageView.
 */
using Android.Widget;
using Bumptech.Glide;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using Freed.Core.UI;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using TorbeZo.Core.BL.ListItems;

namespace TorbeZo.Android.UI.ViewHolders
{
    internal class ImageListView : BaseViewHolder<ImageListItem>
    {
        private readonly global::Android.Widget.ImageView _image;

        public ImageListView(global::Android.Views.ViewGroup itemView, IMvxAndroidBindingContext context) : base(itemView, context)
        {
            (itemView as LinearLayout).SetGravity(global::Android.Views.GravityFlags.Center);

            // The image view is sized at 100 dp converted to pixels.
            _image = ViewBuilder.CreateView<global::Android.Widget.ImageView>(Context, ViewExtensions.DpToPx(100));
            // AdjustViewBounds lets the ImageView resize its bounds to keep the drawable's aspect
            // ratio.
            _image.SetAdjustViewBounds(true);

            itemView.AddView(_image);
        }

        protected override void Bind()
        {
            var set = this.CreateBindingSet<ImageListView, ImageListItem>();
            set.Bind(this).For("ImageUrl").To(x => x.ImageUrl);
            set.Bind(this).For("ImageSource").To(x => x.Image);
            set.Apply();
        }

        /// <summary>
        /// A null image is ignored, so the view keeps whatever drawable it already had.
        /// </summary>
        public FreedImage ImageSource { set { if (value != null) _image.SetImageDrawable(value.ToDrawable()); } }
        /// <summary>
        /// Glide uses the application context, not the view's context, to load the URL scaled with
        /// FitCenter. A null URL leaves the view unchanged.
        /// </summary>
        public string ImageUrl { set { if (value != null) Glide.With(global::Android.App.Application.Context).Load(value).FitCenter().Into(_image); } }
    }
}
