/*
 * A text input section item that takes part in validation by type. It turns off the base error
 * display and returns no error message of its own. Its ErrorText is filled through
 * IValidationSection and is cleared as soon as the value changes. The For factory builds such a
 * field and passes each edit to a callback.
 */
using Freed.Core.BL.Sections;
using Freed.Core.Commands;
using TorbeZo.Core.BL.Contracts;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.BL.SectionItems.Contracts;
using TorbeZo.Core.Common;

namespace TorbeZo.Core.BL.SectionItems
{
    internal class OGInputSectionItem : InputSectionItem, IValidationSection
    {
        public OGInputSectionItem() : base()
        {
            // The base input logic does not show errors; ErrorText comes from validation helpers
            // instead.
            CanShowError = false;
        }

        public override string Value
        {
            get => base.Value;
            set
            {
                // Only a real change clears a shown error, so assigning the same value keeps it.
                if (value != Value)
                {
                    if (!string.IsNullOrEmpty(ErrorText))
                        ErrorText = string.Empty;
                }

                base.Value = value;
            }
        }

        /// <summary>
        /// A form field for one value of a request: edits go to onValueChanged.
        /// </summary>
        public static OGInputSectionItem For(ValidationType type, string placeholder, string value, System.Action<string> onValueChanged,
            KeyboardType keyboardType = KeyboardType.Text, bool secure = false) => new()
        {
            ValidationType = type,
            Placeholder = placeholder,
            Value = value,
            KeyboardType = keyboardType,
            SecureInput = secure,
            ReturnAction = KeyboardReturnAction.Next,
            OnValueChanged = (si, v) => onValueChanged(v)
        };

        /// <summary>
        /// Sets the keyboard's return key action; For sets it to Next.
        /// </summary>
        public KeyboardReturnAction ReturnAction { get; set; }

        public ValidationType? ValidationType { get; set; }

        /// <summary>
        /// Returns an empty message, so the base never produces its own error text.
        /// </summary>
        protected override string GetErrorMessage()
        {
            return string.Empty;
        }
    }
}
