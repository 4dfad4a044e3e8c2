/*
 * Shows the points transactions as a list with date and points sort headers. Load and every sort
 * go through DoLoadData, which loads items through the list base using the current column and
 * direction. Both header commands share one sorting state: Sort updates it, refreshes both header
 * icons and reloads.
 */
using System.Threading.Tasks;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Responses.Account;
using TorbeZo.Core.UI;

namespace TorbeZo.Core.ViewModels.Account
{
    /// <summary>
    /// The points history, newest first; the date and points headers sort by their column, and a
    /// second tap turns the direction round.
    /// </summary>
    internal class HistoryViewModel(PointsService pointsService) : ListViewModel<TransactionResponse>
    {
        private const int PageSize = 20;
        /// <summary>
        /// The start state is the date column, descending.
        /// </summary>
        private SortingType _sortingType = SortingType.Date;
        private SortingDirection _sortingDirection = SortingDirection.Desc;

        /*
            Properties
        */

        private PointsService PointsService { get; } = pointsService;

        public Command C_Date { get; private set; }

        public Command C_Points { get; private set; }

        /*
            Methods
        */

        protected override Task Load() => DoLoadData();

        /// <summary>
        /// Only page 1 of 20 items is requested; the page number is fixed.
        /// </summary>
        protected override Task DoLoadData() => LoadItems(() => PointsService.FetchTransactions(1, PageSize, _sortingType, _sortingDirection));

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_Date = new LoaderCommand($"{GetType().FullName}_Date", _ => Sort(SortingType.Date)) { Text = T_Date, Type = ButtonType.Clear, IconAlignment = ButtonIconAlignment.Right };
            C_Points = new LoaderCommand($"{GetType().FullName}_Points", _ => Sort(SortingType.Points)) { Text = T_Points, Type = ButtonType.Clear, IconAlignment = ButtonIconAlignment.Right };
            // Runs only after both commands exist, because it sets their icons.
            ShowSorting();
        }

        private Task Sort(SortingType sortingType)
        {
            // Tapping the active column while it is descending flips it to ascending. Every other
            // tap, including a new column or the active one while ascending, gives descending.
            // E.g. Date desc, tap Date: Date asc; then tap Points: Points desc.
            _sortingDirection = sortingType == _sortingType && _sortingDirection == SortingDirection.Desc ? SortingDirection.Asc : SortingDirection.Desc;
            _sortingType = sortingType;
            ShowSorting();
            return DoLoadData();
        }

        private void ShowSorting()
        {
            var direction = _sortingDirection == SortingDirection.Asc ? Images.IconSortAsc : Images.IconSortDesc;
            // Only the active column shows a direction icon; the other header gets the plain sort
            // icon.
            C_Date.Icon = _sortingType == SortingType.Date ? direction : Images.IconSort;
            C_Points.Icon = _sortingType == SortingType.Points ? direction : Images.IconSort;
        }

        /*
            Public properties
        */

        public string T_Info { get; private set; }
        public string T_Transaction { get; private set; }
        public string T_Date { get; private set; }
        public string T_Points { get; private set; }
    }
}
