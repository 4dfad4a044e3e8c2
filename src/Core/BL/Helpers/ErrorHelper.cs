using Freed.Core.UI;

namespace TorbeZo.Core.BL.Helpers
{
    public class ErrorHelper
    {
        public FreedImage Image { get; set; }

        /// <summary>
        /// Title and Body are set after creation. Image may stay null.
        /// </summary>
        public string Title { get; set; }

        public string Body { get; set; }
    }
}
