/*
 * Binding converter that shows a view only when the bound string has content; null or "" give
 * Gone, while whitespace stays visible.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace TorbeZo.Android.Common.ValueConverters
{
    internal class StringVisibilityConverter : MvxValueConverter<string, ViewStates>
    {
        protected override ViewStates Convert(string value, Type targetType, object parameter, CultureInfo culture) =>
            !string.IsNullOrEmpty(value) ? ViewStates.Visible : ViewStates.Gone;
    }
}
