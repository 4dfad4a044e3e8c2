using Freed.Core.UI;

namespace TorbeZo.Core.BL.Helpers
{
    public class ErrorHelper
    {
        public FreedImage Image { get; set; }

        /// <summary>
        /// Title and Body must be set at creation. Image may stay null.
        /// </summary>
        public required string Title { get; set; }

        public required string Body { get; set; }
    }
}
