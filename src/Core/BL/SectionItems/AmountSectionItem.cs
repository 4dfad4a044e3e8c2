/*
 * A section item holding an integer amount. Add and subtract commands change it in steps, and a
 * set command replaces it. The item is valid while the amount is at least the minimum.
 */
using Freed.Core.BL.Sections.Contracts;
using Freed.Core.Commands;
using TorbeZo.Core.Commands;
using TorbeZo.Core.UI;

namespace TorbeZo.Core.BL.SectionItems
{
    public class AmountSectionItem : BaseSectionItem<int>
    {
        public FreedCommand C_Add { get; }

        public FreedCommand C_Subtract { get; }

        public FreedCommand C_Set { get; }

        int MinValue { get; }

        public AmountSectionItem(int minValue, int stepSize = 1) : base()
        {
            MinValue = minValue;
            // Validation uses the captured minValue, so any amount below it fails.
            ValidateFunction = si => si.GetValue<int>() >= minValue;
            C_Add = new Command(GetType().FullName + "_Add", _ => DoUpdateValue(stepSize)) { Icon = Images.IconAdd };
            // Subtract is allowed only while the value is above MinValue; for example, with a
            // minimum of 1 and a value of 1, it cannot run.
            C_Subtract = new Command(GetType().FullName + "_Subtract", CanDoSubtract, _ => DoUpdateValue(-stepSize)) { Icon = Images.IconSubtract };
            C_Set = new Command(GetType().FullName + "_Set", DoSetValue);
        }

        bool CanDoSubtract(object obj)
        {
            return Value > MinValue;
        }

        void DoSetValue(object obj)
        {
            if (obj is not int value) return;
            // A direct set is clamped at zero, not at MinValue, so a value below the minimum can
            // still be set and then fails validation.
            if (value < 0) value = 0;
            DoUpdateValue(value, true);
        }

        public void DoUpdateValue(int value, bool setValue = false)
        {
            // In step mode the step is added, so 3 with a step of -1 gives 2. In set mode the
            // value is replaced.
            Value = setValue ? value : Value += value;
            // Subtract's CanExecute is checked again against the new value after each change.
            C_Subtract?.CanExecute(default);
        }
    }
}
