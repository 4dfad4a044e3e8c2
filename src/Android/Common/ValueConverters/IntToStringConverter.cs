/*
 * Two-way binding converter between an int and its text; ConvertBack returns 0 for null, empty,
 * non-numeric ("abc") or out-of-range ("99999999999") input.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace TorbeZo.Android.Common.ValueConverters
{
    public class IntToStringConverter : MvxValueConverter<int, string>
    {
        protected override string Convert(int value, Type targetType, object parameter, CultureInfo culture) => value.ToString();

        protected override int ConvertBack(string value, Type targetType, object parameter, CultureInfo culture) => int.TryParse(value, out var result) ? result : 0;
    }
}
