/*
 * Page indicator view that draws its dots as oval drawables: a dark green dot for the selected
 * page and a dot in the background color for the others.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Runtime;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Android.Lists.Mvx;
using Freed.Android.UI;
using TorbeZo.Core.UI;
using UIExtensions = Freed.Android.Base.Mvx.Extensions.UIExtensions;

namespace TorbeZo.Android.UI.Views
{
    internal class AppIndicatorView : BaseIndicatorView
    {
        /// <summary>
        /// Dot radius and spacing are given in dp and converted to pixels with DpToPx when the view
        /// is created.
        /// </summary>
        public override int Radius { get; set; } = 10.DpToPx();

        public override int Margin { get; set; } = 5.DpToPx();

        public AppIndicatorView(Context context)
            : base(context)
        {
            SelectedCircle = new GradientDrawable();
            SelectedCircle.SetShape(ShapeType.Oval);
            SelectedCircle.SetColor(Colors.DarkGreen.ToColor());

            Circle = new GradientDrawable();
            Circle.SetShape(ShapeType.Oval);
            Circle.SetColor(Colors.Background.ToColor());
        }
    }
}
