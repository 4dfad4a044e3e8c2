/*
 * Picker contracts with a readable and settable theme, and a write-only formatter from T to
 * string.
 */
using System;

namespace TorbeZo.Android.UI.Components.DatePicker;

public interface IPicker
{
    PickerTheme Theme { get; set; }
}

public interface IPickerFormatter<T>
{
    Func<T, string> Formatter { set; }
}
