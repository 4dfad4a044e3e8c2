using Freed.Core.Attributes;

namespace TorbeZo.Core.ViewModels.Shop
{
    /// <summary>
    /// The shop's first tab, with every product.
    /// </summary>
    [TabViewModel(0, true, "ShopTabGroupName")]
    internal class AllListViewModel : BaseListViewModel
    {
        protected override int? CategoryId => null;
    }
}
