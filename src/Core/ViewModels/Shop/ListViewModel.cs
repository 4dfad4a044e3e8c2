using Freed.Core.Attributes;
using TorbeZo.Core.SAL.Responses.Shop;

namespace TorbeZo.Core.ViewModels.Shop
{
    /// <summary>
    /// The shop tab of one category, titled with its name.
    /// </summary>
    [TabViewModel(1, false, "ShopTabGroupName")]
    internal class ListViewModel : BaseListViewModel
    {
        private readonly ProductCategoryResponse _category;

        public ListViewModel(ProductCategoryResponse category)
        {
            _category = category;
            Title = category.Name;
        }

        protected override int? CategoryId => _category.CategoryId;
    }
}
