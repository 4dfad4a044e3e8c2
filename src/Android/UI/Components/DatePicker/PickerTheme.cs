/*
 * Default fonts, colors and sizes for the picker columns. The properties are virtual so subclasses
 * can override them.
 */
using Android.Graphics;
using Freed.Android.UI;

namespace TorbeZo.Android.UI.Components.DatePicker
{
    public class PickerTheme
    {
        public virtual Typeface DefaultTypeFace { get; set; } = Typeface.Default;
        public virtual Typeface SelectedTypeFace { get; set; } = Typeface.DefaultBold;
        public virtual Color DefaultColor { get; set; } = Color.ParseColor("#757575");
        public virtual Color SelectedColor { get; set; } = Color.Black;
        /// <summary>
        /// The 40 dp default equals DatePicker's 120 dp height divided by its three visible rows.
        /// </summary>
        public virtual int ItemHeight { get; set; } = 40.DpToPx();
        public virtual int TextSize { get; set; } = 16;
    }
}
