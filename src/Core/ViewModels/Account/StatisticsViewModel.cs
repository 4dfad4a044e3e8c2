/*
 * Builds the statistics screen as a list: one InfoListItem showing T_Info, framed above and below
 * by a Size16 empty spacer.
 */
using System.Collections.Generic;
using Freed.Core.BL.Contracts;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Core.ViewModels.Account
{
    public class StatisticsViewModel : AppViewModel
    {
        /// <summary>
        /// An iterator, so the items are created each time the result is enumerated, and T_Info is
        /// read at that moment.
        /// </summary>
        public override IEnumerable<IListItem> CreateSections()
        {
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new InfoListItem(T_Info);
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
        }

        /// <summary>
        /// The setter is private, so only this class can change the text that InfoListItem
        /// receives.
        /// </summary>
        public string T_Info { get; private set; }
    }
}
