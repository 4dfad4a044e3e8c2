/*
 * Info list item whose base text is the points amount, plus a separate description text.
 */
namespace TorbeZo.Core.BL.ListItems
{
    internal class ProductDescriptionListItem(string amountsOfPoints, string description)
        : InfoListItem(amountsOfPoints)
    {
        public string Description { get; } = description;
    }
}
