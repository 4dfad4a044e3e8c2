/*
 * Holds one shop product category from JSON: its numeric id and name.
 */
namespace TorbeZo.Core.SAL.Responses.Shop;

internal class ProductCategoryResponse : BaseResponse
{
	[JsonProperty("categoryId", NullValueHandling = NullValueHandling.Ignore)]
	public int CategoryId { get; set; }

	[JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
	public string Name { get; set; }
}
