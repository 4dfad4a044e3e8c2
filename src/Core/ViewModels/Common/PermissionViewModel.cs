/*
 * View model for the permission screen; CreateSections yields an empty sequence.
 */
using Freed.Core.BL.Contracts;
using System.Collections.Generic;

namespace TorbeZo.Core.ViewModels.Common
{
    public class PermissionViewModel : AppViewModel
    {
        public override IEnumerable<IListItem> CreateSections()
        {
            yield break;
        }
    }
}
