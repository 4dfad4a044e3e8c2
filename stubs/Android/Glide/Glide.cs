// Stand-in for Bumptech.Glide (Xamarin.Android.Glide): every load completes at once, with no network, with a
// placeholder bitmap that remembers its URL; Glide.Loads records what was loaded into which target.
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Java.Util.Concurrent;

namespace Bumptech.Glide
{
    // One load: what was asked for (URL, "bytes[n]", resource) and where it went.
    public sealed record GlideLoad(string Model, string Target, bool Succeeded);

    public class Glide : Java.Lang.Object
    {
        private static readonly List<GlideLoad> _loads = new();
        // Every load so far, in order.
        public static IReadOnlyList<GlideLoad> Loads { get { lock (_loads) return _loads.ToList(); } }
        internal static void Record(GlideLoad load) { lock (_loads) _loads.Add(load); }
        public static RequestManager With(Context context) => new();
        public static RequestManager With(global::Android.Views.View view) => new();
    }

    public class RequestManager : Java.Lang.Object
    {
        internal RequestManager() { }
        public RequestBuilder AsBitmap() => new(true);
        public RequestBuilder Load(string? url) => new RequestBuilder(false).Load(url);
        public RequestBuilder Load(byte[]? bytes) => new RequestBuilder(false).Load(bytes);
    }

    public class TransitionOptions : Java.Lang.Object { }

    public class RequestBuilder : Java.Lang.Object
    {
        private readonly bool _bitmap;
        private string? _model;
        private bool _hasModel;
        private readonly List<IRequestListener> _listeners = new();
        /// <summary>
        /// Without an override the placeholder is 100 by 100 pixels, whereas Glide loads such
        /// requests at the image's own size.
        /// </summary>
        private int _width = 100, _height = 100;
        internal RequestBuilder(bool bitmap) { _bitmap = bitmap; }

        public RequestBuilder Load(string? url) { _model = url; _hasModel = !string.IsNullOrWhiteSpace(url); return this; }
        public RequestBuilder Load(byte[]? bytes) { _model = bytes == null ? null : $"bytes[{bytes.Length}]"; _hasModel = bytes is { Length: > 0 }; return this; }
        public RequestBuilder Apply(BaseRequestOptions options)
        {
            // Only the override size is read from the options, while Glide also applies their
            // other settings, such as transformations and placeholders.
            if (options.OverrideWidth > 0) { _width = options.OverrideWidth; _height = options.OverrideHeight; }
            return this;
        }
        public RequestBuilder AddListener(IRequestListener? listener) { if (listener != null) _listeners.Add(listener); return this; }
        public RequestBuilder Transition(TransitionOptions options) => this;
        /// <summary>
        /// FitCenter and CenterCrop leave the placeholder as it is, while Glide scales or crops the
        /// image to fit the target.
        /// </summary>
        public RequestBuilder FitCenter() => this;
        public RequestBuilder CenterCrop() => this;

        // Runs the request now: the listeners hear of it, and the result is the placeholder bitmap (or null on a null model).
        private Bitmap? Run(ITarget target, string targetName)
        {
            var model = _model == null ? null : new Java.Lang.String(_model);
            if (!_hasModel)
            {
                Glide.Record(new GlideLoad(_model ?? "null", targetName, false));
                var error = new GlideException("Received null model");
                foreach (var l in _listeners.ToList()) l.OnLoadFailed(error, model, target, true);
                return null;
            }
            var bitmap = new Bitmap(_width, _height, _model);
            Glide.Record(new GlideLoad(_model!, targetName, true));
            foreach (var l in _listeners.ToList())
                if (l.OnResourceReady(bitmap, model, target, global::Bumptech.Glide.Load.DataSource.Remote, true)) return null;
            return bitmap;
        }

        public IFutureTarget Submit() => Submit(_width, _height);
        public IFutureTarget Submit(int width, int height)
        {
            var target = new FutureTarget();
            target.Complete(Run(target, "future"), _hasModel ? null : new ExecutionException("Glide load failed: " + (_model ?? "null model")));
            return target;
        }

        public ITarget Into(ImageView view)
        {
            var target = new ViewTarget(view);
            var name = view.GetType().Name + (view.Id > 0 ? "#" + view.Id : "");
            var bitmap = Run(target, name);
            if (bitmap != null)
            {
                // Off the UI thread the bitmap is posted to the UI loop, whereas Glide's Into
                // throws when it is called off the main thread.
                if (Phone.Device.IsUiThread) view.SetImageBitmap(bitmap);
                else Phone.Device.Post(() => view.SetImageBitmap(bitmap));
            }
            return target;
        }

        private sealed class ViewTarget : Java.Lang.Object, ITarget
        {
            public ViewTarget(ImageView view) { View = view; }
            public ImageView View { get; }
        }

        private sealed class FutureTarget : Java.Lang.Object, IFutureTarget
        {
            private Java.Lang.Object? _result;
            private Exception? _error;
            public void Complete(Java.Lang.Object? result, Exception? error) { _result = result; _error = error; IsDone = true; }
            public bool IsDone { get; private set; }
            public bool IsCancelled => false;
            public bool Cancel(bool mayInterruptIfRunning) => false;
            public Java.Lang.Object? Get() => _error != null ? throw _error : _result;
        }
    }

    public interface IFutureTarget : IFuture, ITarget { }
}

namespace Bumptech.Glide.Request
{
    public class BaseRequestOptions : Java.Lang.Object
    {
        internal int OverrideWidth, OverrideHeight;
    }

    public class RequestOptions : BaseRequestOptions
    {
        public RequestOptions() { }
        public RequestOptions Override(int size) => Override(size, size);
        public RequestOptions Override(int width, int height) { OverrideWidth = width; OverrideHeight = height; return this; }
        public RequestOptions CenterCrop() => this;
    }

    public interface IRequestListener
    {
        bool OnLoadFailed(GlideException? e, Java.Lang.Object? model, ITarget? target, bool isFirstResource);
        bool OnResourceReady(Java.Lang.Object? resource, Java.Lang.Object? model, ITarget? target, Bumptech.Glide.Load.DataSource? dataSource, bool isFirstResource);
    }
}

namespace Bumptech.Glide.Request.Target
{
    public interface ITarget { }
}

namespace Bumptech.Glide.Load
{
    public sealed class DataSource : Java.Lang.Object
    {
        private readonly string _name;
        private DataSource(string name) { _name = name; }
        public static DataSource Remote { get; } = new("REMOTE");
        public override string ToString() => _name;
    }
}

namespace Bumptech.Glide.Load.Engine
{
    public class GlideException : Java.Lang.Exception
    {
        public GlideException(string? message) : base(message) { }
    }
}

namespace Bumptech.Glide.Load.Resource.Bitmap
{
    public class BitmapTransitionOptions : TransitionOptions
    {
        public BitmapTransitionOptions() { }
        public BitmapTransitionOptions CrossFade() => this;
    }
}
