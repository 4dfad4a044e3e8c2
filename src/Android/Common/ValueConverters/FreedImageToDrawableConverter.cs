/*
 * Binding converter that turns a FreedImage into an Android Drawable via ToDrawable; a null image
 * gives a null Drawable instead of throwing.
 */
using System;
using System.Globalization;
using Android.Graphics.Drawables;
using Freed.Android.Base.Mvx.Extensions;
using Freed.Core.UI;
using MvvmCross.Converters;

namespace TorbeZo.Android.Common.ValueConverters
{
    public class FreedImageToDrawableConverter : MvxValueConverter<FreedImage, Drawable>
    {
        protected override Drawable Convert(FreedImage value, Type targetType, object parameter, CultureInfo culture) =>
            value?.ToDrawable();
    }
}
