using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Freed.Core.BL.Sections;

namespace TorbeZo.Core.BL.SectionItems
{
    /// <summary>
    /// A select field that opens the pick list; with a SearchAction the list comes from a search
    /// on the typed text.
    /// </summary>
    internal class OGSelectSectionItem : SelectSectionItem<IListItem>
    {
        public Func<string, Task<ObservableCollection<IListItem>>> SearchAction { get; set; }
    }
}
