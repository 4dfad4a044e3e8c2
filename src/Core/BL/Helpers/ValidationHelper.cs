/*
 * Holds a validation type and its errors; the error array starts empty, not null.
 */
using TorbeZo.Core.Common;

namespace TorbeZo.Core.BL.Helpers
{
    internal class ValidationHelper
    {
        public ValidationType ValidationType { get; set; }
        public ValidationError[] ValidationErrors { get; set; } = [ ];
    }
}
