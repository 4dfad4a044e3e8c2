/*
 * Loads one shop tab's products from PointsService for the category the subclass supplies and the
 * sort key last chosen, and opens the detail page when a product is tapped. The sort command
 * fetches the server's options and shows them in an action dialog with the current key marked.
 * Picking an option stores its key and reloads through the same DoLoadData path, so the list and
 * the marked option stay in step.
 */
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.BL.Contracts;
using TorbeZo.Core.BL.ListItems;
using TorbeZo.Core.Commands;
using TorbeZo.Core.SAL.Responses.Shop;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Core.ViewModels.Shop
{
    /// <summary>
    /// A shop tab: the products of a category, in the order chosen with the sort button.
    /// </summary>
    internal abstract class BaseListViewModel : ListViewModel<ProductResponse>
    {
        private string _sortKey;

        /*
            Properties
        */

        protected abstract int? CategoryId { get; }

        private PointsService PointsService => GetService<PointsService>();

        public FreedCommand C_Sort { get; private set; }

        /*
            Methods
        */

        protected override Task Load() => DoLoadData();

        /// <summary>
        /// A failed or faulted fetch is turned into null by ContinueWith instead of throwing, so
        /// LoadItems receives null rather than an exception. _sortKey stays null until an option
        /// has been picked.
        /// </summary>
        protected override Task DoLoadData() => LoadItems(async () => (await PointsService.FetchProducts(CategoryId, _sortKey).ContinueWith(task => !task.IsCompletedSuccessfully ? null : task.Result))?.ToObservableCollection());

        protected override void CreateCommands()
        {
            base.CreateCommands();
            C_Sort = new LoaderCommand($"{GetType().FullName}_Sort", DoSort) { Text = T_Sort, Icon = Images.IconSortShop };
        }

        /// <summary>
        /// Offers the server's sort options; the chosen one reloads the products.
        /// </summary>
        private async Task DoSort(object obj)
        {
            // If fetching the options fails, the result is null and no dialog opens.
            var options = await PointsService.FetchSortOptions().ContinueWith(task => !task.IsCompletedSuccessfully ? null : task.Result);
            if (options is null)
                return;

            // Marks the option whose key equals _sortKey. Picking one sets _sortKey before
            // reloading, so the new fetch already uses that key.
            var items = options.Select(o => (IListItem)new SortingListItem(o.Key, o.Value, o.Key == _sortKey, async item =>
            {
                _sortKey = item.Id;
                await DoLoadData();
            })).ToArray();
            await NavigationService.Navigate(new ActionDialogViewModel(Images.IconSortShop, T_Sort, items));
        }

        protected override void DoItemTapped(object obj)
        {
            base.DoItemTapped(obj);
            if (obj is ProductResponse product)
                NavigationService.Navigate<DetailViewModel, ProductResponse>(product);
        }

        /*
            Public properties
        */

        public string T_Sort { get; private set; }
    }
}
