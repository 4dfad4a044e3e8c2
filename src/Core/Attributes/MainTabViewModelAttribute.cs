using Freed.Core.Attributes;
using MvvmCross;
using TorbeZo.Core.Common;
using TorbeZo.Core.Services.Contracts;

namespace TorbeZo.Core.Attributes
{
    internal class MainTabViewModelAttribute : TabViewModelAttribute
    {
        public MainTabViewModelAttribute(int tabIndex, string groupName = null)
            : base(GetTabIndex(tabIndex), IsDefaultTab(tabIndex), groupName)
        {
        }

        /// <summary>
        /// Login state is read each time reflection creates this attribute.
        /// </summary>
        private static int GetTabIndex(int index)
        {
            var tokenHolder = Mvx.IoCProvider.Resolve<ITokenHolder>();

            // Index for Tab bars is only increased when the user is logged in.
            if (tokenHolder.IsLoggedIn)
                return index;

            // Otherwise the index is moved down by 1
            return index - 1;
        }

        /// <summary>
        /// When logged out, index 1 becomes 0 and is the default tab.
        /// </summary>
        private static bool IsDefaultTab(int index) => GetTabIndex(index) == 0;
    }
}
