/*
 * Binding converter that shows a view when the bound bool is false and sets it to Gone, taking no
 * layout space, when true.
 */
using System;
using System.Globalization;
using Android.Views;
using MvvmCross.Converters;

namespace TorbeZo.Android.Common.ValueConverters
{
    internal class InvertedVisibilityConverter : MvxValueConverter<bool, ViewStates>
    {
        protected override ViewStates Convert(bool value, Type targetType, object parameter, CultureInfo culture) =>
            !value ? ViewStates.Visible : ViewStates.Gone;
    }
}
