/*
 * A shop product as read from JSON, with values derived for display and tracking: absolute image
 * URLs, a preview image, a translated points label, list item id and a tracking key.
 */
namespace TorbeZo.Core.SAL.Responses.Shop;

internal class ProductResponse : BaseResponse, IListItem, IExtraTrackingInfo
{
	[JsonProperty("productId")]
	public int ProductId { get; set; }

	[JsonProperty("title", NullValueHandling = NullValueHandling.Ignore)]
	public string Title { get; set; }

	[JsonProperty("labels", NullValueHandling = NullValueHandling.Ignore)]
	public string[] Labels { get; set; }

	[JsonProperty("description", NullValueHandling = NullValueHandling.Ignore)]
	public string Description { get; set; }

	[JsonProperty("costInPoints", NullValueHandling = NullValueHandling.Ignore)]
	public int CostInPoints { get; set; }

	[JsonProperty("images", NullValueHandling = NullValueHandling.Ignore)]
	public ImageResponse[] Images { get; set; }

	[JsonProperty("usPs", NullValueHandling = NullValueHandling.Ignore)]
	public string[] Usps { get; set; }

	[JsonProperty("termsAndConditions", NullValueHandling = NullValueHandling.Ignore)]
	public string TermsAndConditions { get; set; }

	[JsonProperty("pointsCanBeSelected", NullValueHandling = NullValueHandling.Ignore)]
	public bool PointsCanBeSelected { get; set; }

	[JsonProperty("subTitle", NullValueHandling = NullValueHandling.Ignore)]
	public string SubTitle { get; set; }

	private string[] _displayImages;
	/// <summary>
	/// Built on first read and then cached. Each image URL is prefixed with the resolved API
	/// endpoint, and null Images gives an empty array. Later changes to Images do not show up here.
	/// </summary>
	public string[] DisplayImages => _displayImages ??= [.. (this.Images?.Select(i => $"{Mvx.IoCProvider.Resolve<EnvironmentService>().ApiEndpoint}{i.Url}") ?? [])];

	public string Id => ProductId.ToString();

	/// <summary>
	/// Null when there are no images.
	/// </summary>
	public string PreviewImage => DisplayImages.FirstOrDefault();

	/// <summary>
	/// When points can be selected the "from" text is used. CostInPoints is passed as the format
	/// argument.
	/// </summary>
	public string DisplayAmountOfPoints => string.Format(PointsCanBeSelected ? "Common_DisplayHappyPointsFrom".Translate() : "Common_DisplayHappyPoints".Translate(), CostInPoints);
	/// <summary>
	/// A null array makes the comparison false.
	/// </summary>
	public bool HasImages => Images?.Length > 0;

	public bool HasUsps => Usps?.Length > 0;

	/// <summary>
	/// Example: ProductId 42 gives Product_42.
	/// </summary>
	public string TrackingInfo => $"Product_{Id}";
}

internal class ImageResponse
{
	[JsonProperty("url", NullValueHandling = NullValueHandling.Ignore)]
	public string Url { get; set; }
}
