/*
 * Image container that loads pictures with Glide, either from a URL or from a byte array. It shows
 * a centred indeterminate spinner while loading and falls back to an optional placeholder. URL
 * loads run on a background task, and every view change they make is posted to the main thread.
 * Byte loads go through Glide straight into the ImageView. The view registers itself as the Glide
 * request listener, so OnResourceReady and OnLoadFailed hide the spinner, and a failure swaps in
 * the placeholder or hides the whole view.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Bumptech.Glide;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Load.Resource.Bitmap;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.UI;
using Freed.Core.Interactions;
using Freed.Core.UI;
using Java.Util.Concurrent;
using TorbeZo.Android.Common;
using TorbeZo.Core.UI;

namespace TorbeZo.Android.UI.Views.Images;

internal class GlideImageView : RelativeLayout, IRequestListener
{
    protected readonly ImageView Image;
    private readonly Google.Android.Material.ProgressIndicator.CircularProgressIndicator _loader;

    public GlideImageView(global::Android.Content.Context context) : base(context)
    {
        Image = ViewBuilder.CreateView<ImageView>(context);
        Image.SetAdjustViewBounds(true);
        AddView(Image);
        Image.CenterInParent();

        _loader = LoaderView.CreateProgressLoader(context, Colors.Text, true);
        _loader.SetMargins(Dimensions.Padding);
        // The spinner stays hidden until a load starts, and Indeterminate lets it spin without any
        // progress values.
        _loader.Visibility = ViewStates.Gone;
        _loader.Indeterminate = true;
        AddView(_loader);
        _loader.CenterInParent();
    }

    public FreedImage? PlaceHolder { get; set; }

    public string? Url
    {
        set => SetUrl(value);
    }

    /// <summary>
    /// Returns at once, because the work runs inside Task.Run. A null or empty url shows the
    /// placeholder. Otherwise the view and spinner are shown and the bitmap is fetched. When
    /// centerCrop is false, the current scale type is left unchanged.
    /// </summary>
    public void SetUrl(string? url, bool centerCrop = true)
    {
        _ = Task.Run(async () =>
        {
            if (string.IsNullOrEmpty(url))
            {
                SetPlaceHolder();
                return;
            }

            // A url ending in .svg in any case, for example "logo.SVG", hides the whole view
            // without starting a load.
            if (url.EndsWith(".svg", StringComparison.InvariantCultureIgnoreCase))
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    Visibility = ViewStates.Gone;
                });
                return;
            }

            MainThread.BeginInvokeOnMainThread(() =>
            {
                Visibility = ViewStates.Visible;
                _loader.Visibility = ViewStates.Visible;
            });

            // If the load fails, the listener's OnLoadFailed runs and GetAsync throws. That ends
            // the discarded task without setting a bitmap.
            var imageBitmap = await Glide.With(global::Android.App.Application.Context)
                .AsBitmap()
                .Load(url)
                .AddListener(this)
                .Submit()
                .GetAsync();

            // Only a Bitmap result is shown. The spinner is not touched here, because
            // OnResourceReady already hides it.
            if (imageBitmap is Bitmap bitmap)
            {
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    if (centerCrop)
                    {
                        Image.SetScaleType(ImageView.ScaleType.CenterCrop);
                    }

                    Image.SetImageBitmap(bitmap);
                });
            }

        });
    }

    /// <summary>
    /// Posts its work to the main thread, so it can be called from the background task or from
    /// Glide's callback. With no PlaceHolder the whole view is hidden and the spinner is left as it
    /// is, which is why OnLoadFailed hides the spinner itself.
    /// </summary>
    public void SetPlaceHolder()
    {

        MainThread.BeginInvokeOnMainThread(() =>
        {
            if (PlaceHolder == null)
            {
                Visibility = ViewStates.Gone;
                return;
            }

            Visibility = ViewStates.Visible;
            Image.SetImageDrawable(PlaceHolder.ToDrawable());
            _loader.Visibility = ViewStates.Gone;
        });
    }

    /// <summary>
    /// Unlike SetUrl, this runs on the calling thread. A null or empty array, for example new
    /// byte[0], hides both the view and the spinner. Otherwise Glide loads straight into Image with
    /// a cross-fade and CenterCrop, and the listener callbacks hide the spinner when the request
    /// ends.
    /// </summary>
    public byte[]? Bytes
    {
        set
        {
            var hide = (value == null || value.Length == 0);
            Visibility = (hide) ? ViewStates.Gone : ViewStates.Visible;

            if (hide)
            {
                _loader.Visibility = ViewStates.Gone;
                return;
            }

            _loader.Visibility = ViewStates.Visible;

            Glide.With(global::Android.App.Application.Context).AsBitmap().Load(value)
                    .Transition(new BitmapTransitionOptions().CrossFade())
                    .Apply(new RequestOptions().CenterCrop())
                    .AddListener(this)
                    .Into(Image);
        }
    }

    public bool OnLoadFailed(GlideException? p0, Java.Lang.Object? p1, ITarget? p2, bool p3)
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            _loader.Visibility = ViewStates.Gone;
        });

        SetPlaceHolder();

        // Returning false lets Glide go on with its own failure handling for the target.
        return false;
    }

    public bool OnResourceReady(Java.Lang.Object? p0, Java.Lang.Object? p1, ITarget? p2, Bumptech.Glide.Load.DataSource? p3, bool p4)
    {
        MainThread.BeginInvokeOnMainThread(() =>
        {
            _loader.Visibility = ViewStates.Gone;
        });

        // Returning false lets Glide deliver the resource to its target as usual, which is how
        // Into(Image) in the Bytes setter still receives its bitmap.
        return false;
    }
}
