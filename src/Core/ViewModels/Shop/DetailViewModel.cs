/*
 * Shows one product as a batch of section items and places orders for it. Load first replaces the
 * list's copy of the product with a fresh fetch, keeping the old copy if that fails.
 * CreateSections then builds the items, and for products with selectable points it creates the
 * amount stepper that Amount and the order command's can-execute check both read. DoOrder checks
 * the login, then the local points balance, and only then asks PointsService to place the order,
 * showing a success or error dialog.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Freed.Core.BL.Sections;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.BL.SectionItems;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Responses.Shop;

namespace TorbeZo.Core.ViewModels.Shop
{
    /// <summary>
    /// A product: its images, texts, points and terms, and the order button. Products whose
    /// points can be chosen get a stepper that starts at their minimum.
    /// </summary>
    internal class DetailViewModel(IPointsApi pointsApi, PointsService pointsService, PointsHelper pointsHelper, ITokenHolder tokenHolder)
        : DetailViewModel<ProductResponse>
    {
        /// <summary>
        /// Assigned only when CreateSections reaches the stepper; it stays null for fixed-price
        /// products, and Amount then falls back to CostInPoints.
        /// </summary>
        private AmountSectionItem _amount;

        /*
            Properties
        */

        private IPointsApi PointsApi { get; } = pointsApi;
        private PointsService PointsService { get; } = pointsService;
        private ITokenHolder TokenHolder { get; } = tokenHolder;

        public PointsHelper PointsHelper { get; } = pointsHelper;

        public override SectionsLoadPosition SectionsLoadPosition => SectionsLoadPosition.Batch;

        private FreedCommand C_Order { get; set; }

        /// <summary>
        /// Example: with a stepper set to 150, Amount is 150; without a stepper it is the product's
        /// CostInPoints, say 200.
        /// </summary>
        private int Amount => _amount?.Value ?? CurrentItem.CostInPoints;

        /// <summary>
        /// The full product replaces the list's copy.
        /// </summary>
        protected override async Task Load()
        {
            try
            {
                IsLoading = true;
                // A failed fetch yields the current item, so the page still shows the list's data
                // instead of failing.
                CurrentItem = await PointsApi.FetchProduct(CurrentItem.ProductId).ContinueWith(task => !task.IsCompletedSuccessfully ? CurrentItem : task.Result);
                Title = CurrentItem.Title;
            }
            finally
            {
                // Reset in finally, so an exception from the assignments does not leave the page
                // stuck loading.
                IsLoading = false;
            }
        }

        /// <summary>
        /// The items are yielded lazily, so _amount is set only when enumeration reaches the
        /// stepper; until then C_Order's check sees null and allows ordering.
        /// </summary>
        public override IEnumerable<IListItem> CreateSections()
        {
            var product = CurrentItem;
            if (product.HasImages)
                yield return new ProductHeaderListItem(product.DisplayImages, product.DisplayAmountOfPoints, product.Labels);
            yield return new EmptySpaceListItem(EmptySpaceSize.Size16);
            yield return new TitleListItem(product.Title);
            if (!string.IsNullOrEmpty(product.SubTitle))
                yield return new SubTitleListItem(product.SubTitle);
            yield return new ProductDescriptionListItem(product.DisplayAmountOfPoints, null);
            // A null Usps list yields no items.
            foreach (var usp in product.Usps ?? [])
                yield return new UspListItem { Title = usp };
            if (product.PointsCanBeSelected)
                yield return _amount = new AmountSectionItem(product.CostInPoints) { Value = product.CostInPoints, OnValueChanged = (_, _) => C_Order.CanExecute(null) };
            yield return new ButtonSectionItem { Command = C_Order };
            yield return new BorderListItem();
            if (!string.IsNullOrEmpty(product.Description))
                yield return new CollapseListItem(ShopCollapsableType.Description, T_Description, product.Description);
            if (!string.IsNullOrEmpty(product.TermsAndConditions))
                yield return new LastCollapseListItem(ShopCollapsableType.Terms, T_Terms, product.TermsAndConditions);
        }

        /*
            Methods
        */

        protected override void CreateCommands()
        {
            base.CreateCommands();
            // Ordering is allowed when there is no stepper or when its value validates.
            C_Order = new LoaderCommand($"{GetType().FullName}_Order", _ => _amount?.Validate() ?? true, DoOrder) { Text = T_Order };
        }

        /// <summary>
        /// A logged-out user is sent to log in; an amount beyond the balance is refused before
        /// asking the server.
        /// </summary>
        private async Task DoOrder(object obj)
        {
            if (!TokenHolder.IsLoggedIn)
            {
                NotLoggedInHelper.Instance.C_Login.Execute();
                return;
            }

            // Example: with a balance of 100 and an Amount of 150, the insufficient-points dialog
            // appears and the server is not asked; equal values pass.
            if (PointsHelper.Points < Amount)
            {
                RaiseDialog("Shop_InsufficientPoints_Title".Translate(), "Shop_InsufficientPoints_Body".Translate(), new DialogCancelCommand());
                return;
            }

            // Only products with selectable points send the amount; all others send null. A false
            // result shows the generic error dialog.
            if (await PointsService.PlaceOrder(CurrentItem.ProductId, CurrentItem.PointsCanBeSelected ? Amount : null))
                RaiseDialog(T_OrderedTitle, T_OrderedBody, new DialogCancelCommand());
            else
                RaiseDialog("Common_UnknownError_Title".Translate(), "Common_UnkownError_Body".Translate(), new DialogCancelCommand());
        }

        /*
            Public properties
        */

        public string T_Order { get; private set; }
        public string T_OrderedTitle { get; private set; }
        public string T_OrderedBody { get; private set; }
        public string T_Description { get; private set; }
        public string T_Terms { get; private set; }
    }
}
