/*
 * Deserialized from the server's JSON by Newtonsoft, each station instance also serves as a list
 * item with bindable state. IsFavorite and Collapsed raise PropertyChanged. The three button
 * commands are created on first read and kept per instance, so the favourite icon can later be
 * updated on that same command. Derived values such as FuelTypes, PaymentMethods and MarkerUrl
 * resolve services and are computed anew on each read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Freed.Core.UI;
using Newtonsoft.Json;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Responses.CMS;
using TorbeZo.Core.UI;

namespace TorbeZo.Core.SAL.Responses.Locations;

/// <summary>
/// A station as the server sends it, with the texts and colours its card shows. Fuels and payment
/// methods arrive as ids and are looked up in the cached reference lists.
/// </summary>
internal class LocationResponse : IListItem, IExtraTrackingInfo, INotifyPropertyChanged
{
    /// <summary>
    /// Besides the JSON data, only the collapsed and favourite flags hold state; the command fields
    /// stay null until their property is first read.
    /// </summary>
    private bool _collapsed = true;
    private bool _isFavorite;
    private Command _favoriteCommand;
    private FreedCommand _navigationCommand;
    private FreedCommand _reportCommand;

    [JsonProperty("locationId")]
    public int LocationId { get; set; }

    [JsonProperty("title")]
    public string Title { get; set; }

    [JsonProperty("address", NullValueHandling = NullValueHandling.Ignore)]
    public string Address { get; set; }

    [JsonProperty("zipCode", NullValueHandling = NullValueHandling.Ignore)]
    public string ZipCode { get; set; }

    [JsonProperty("city", NullValueHandling = NullValueHandling.Ignore)]
    public string City { get; set; }

    [JsonProperty("latitude")]
    public double Latitude { get; set; }

    [JsonProperty("longitude")]
    public double Longitude { get; set; }

    [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
    public LocationStatusType Status { get; set; }

    [JsonProperty("semiSupport", NullValueHandling = NullValueHandling.Ignore)]
    public bool SemiSupport { get; set; }

    [JsonProperty("alwaysOpen", NullValueHandling = NullValueHandling.Ignore)]
    public bool AlwaysOpen { get; set; }

    /// <summary>
    /// With NullValueHandling.Ignore, a JSON null leaves the initializer in place, so "fuelTypes":
    /// null still gives an empty FuelTypeIds rather than null.
    /// </summary>
    [JsonProperty("openingHours", NullValueHandling = NullValueHandling.Ignore)]
    public List<string> OpeningHours { get; set; } = [];

    [JsonProperty("shopOpeningHours", NullValueHandling = NullValueHandling.Ignore)]
    public string ShopOpeningHours { get; set; }

    [JsonProperty("serviceNote", NullValueHandling = NullValueHandling.Ignore)]
    public string ServiceNote { get; set; }

    [JsonProperty("fuelTypes", NullValueHandling = NullValueHandling.Ignore)]
    public List<int> FuelTypeIds { get; set; } = [];

    [JsonProperty("paymentMethods", NullValueHandling = NullValueHandling.Ignore)]
    public List<int> PaymentMethodIds { get; set; } = [];

    [JsonProperty("fuelOutages", NullValueHandling = NullValueHandling.Ignore)]
    public FuelOutageResponses[] FuelOutages { get; set; } = [];

    [JsonProperty("fuelPrices", NullValueHandling = NullValueHandling.Ignore)]
    public FilterDataResponse[] FuelPrices { get; set; } = [];

    [JsonProperty("isFavorite", NullValueHandling = NullValueHandling.Ignore)]
    public bool IsFavorite
    {
        get => _isFavorite;
        set
        {
            // The field is set before the icon is refreshed because FavoriteIcon reads IsFavorite.
            _isFavorite = value;
            // No command exists before FavoriteCommand is first read, and it takes the current
            // icon in its initializer when it is created.
            if (_favoriteCommand is not null)
                _favoriteCommand.Icon = FavoriteIcon;
            // This is raised on every set, even when the value does not change.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsFavorite)));
        }
    }

    /// <summary>
    /// A tap on the favourite command passes the opposite of the current value to SetFavorite. The
    /// icon changes only once IsFavorite itself is set.
    /// </summary>
    private FreedImage FavoriteIcon => IsFavorite ? Images.IconFavoriteSelected : Images.IconFavorite;

    /// <summary>
    /// A filled heart for a favourite; a tap turns it on or off.
    /// </summary>
    public FreedCommand FavoriteCommand => _favoriteCommand ??= new Command(GetType().FullName + "_Favorite",
        _ => Mvx.IoCProvider.Resolve<FuelingLocationService>().SetFavorite(this, !IsFavorite))
    {
        Icon = FavoriteIcon,
        Type = ButtonType.Icon
    };

    /// <summary>
    /// Opens the maps app with a route to the station.
    /// </summary>
    public FreedCommand NavigationCommand => _navigationCommand ??= new Command(GetType().FullName + "_Navigate",
        _ => Map.OpenAsync(Latitude, Longitude, new MapLaunchOptions { Name = Title, NavigationMode = NavigationMode.Driving }))
    {
        Icon = Images.IconNavigate,
        Type = ButtonType.Icon
    };

    /// <summary>
    /// The tracking key is this class's full name plus _Report, and the report screen receives this
    /// response as its parameter.
    /// </summary>
    public FreedCommand ReportCommand => _reportCommand ??= new Command(GetType().FullName + "_Report",
        _ => Mvx.IoCProvider.Resolve<IFreedNavigationService>().Navigate<ViewModels.Locations.ReportViewModel, LocationResponse>(this))
    {
        Text = "Common_ReportOutage".Translate(),
        Icon = Images.IconOutageSmall,
        Type = ButtonType.Underlined
    };

    /// <summary>
    /// Cards start collapsed.
    /// </summary>
    [JsonIgnore]
    public bool Collapsed
    {
        get => _collapsed;
        set
        {
            // Setting the current value again raises nothing, so listeners hear only real changes.
            if (value == _collapsed)
                return;

            _collapsed = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Collapsed)));
        }
    }

    /// <summary>
    /// A LocationId of 42 gives Id "42" and TrackingInfo "Location_42".
    /// </summary>
    public string Id => LocationId.ToString();

    public string TrackingInfo => $"Location_{LocationId}";

    /// <summary>
    /// Trim drops the space when a part is missing: ZipCode "1000" with a null City gives "1000",
    /// and both null give an empty string.
    /// </summary>
    public string DisplayZipCodeAndCity => $"{ZipCode} {City}".Trim();

    /// <summary>
    /// Each offered fuel with its outage message and price.
    /// </summary>
    public FuelTypeHelper[] FuelTypes => Mvx.IoCProvider.Resolve<CmsService>().FetchFuelTypes(FuelTypeIds)
        .Select(fuel => new FuelTypeHelper(fuel,
            FuelOutages?.FirstOrDefault(o => o.Id.ToString() == fuel.Id)?.Message,
            FuelPrices?.FirstOrDefault(p => p.Type == fuel.Id)?.PriceString))
        .ToArray();

    /// <summary>
    /// Like FuelTypes, this looks up the ids in CmsService on every read. FuelTypes also pairs each
    /// fuel with an outage whose numeric Id, as a string, equals the fuel's Id, and with a price
    /// whose Type equals it; where none matches, the message or price is left null.
    /// </summary>
    public FilterDataResponse[] PaymentMethods => Mvx.IoCProvider.Resolve<CmsService>().FetchPaymentMethodes(PaymentMethodIds);

    /// <summary>
    /// The marker address depends only on Status and is chosen by the service.
    /// </summary>
    public string MarkerUrl => Mvx.IoCProvider.Resolve<FuelingLocationService>().GetUrlFromLocationStatus(Status);

    /// <summary>
    /// Green when open, orange for a partial outage or maintenance, red for an outage, grey when
    /// planned.
    /// </summary>
    public FreedColor TitleColor => Status switch
    {
        LocationStatusType.InOutage => Colors.TextRed,
        LocationStatusType.PartialOutage or LocationStatusType.InMaintenance => Colors.Orange,
        LocationStatusType.Planned => Colors.TextGray,
        _ => Colors.DarkGreen
    };

    /// <summary>
    /// The Display texts are translated anew on each read and do not depend on this station.
    /// </summary>
    public string DisplayFuelTypes => "Common_FuelTypes".Translate();

    public string DisplayTruckAccessible => "Common_TruckAccessible".Translate();

    public string DisplayOpeningHoursTitle => "Common_OpeningHours".Translate();

    public string DisplayAlwaysOpen => "Common_AlwaysOpen".Translate();

    public string DisplayAcceptedCards => "Common_AcceptedCards".Translate();

    public string DisplayOpeningShopHoursTitle => "Common_ShopOpeningHours".Translate();

    /// <summary>
    /// Only the IsFavorite and Collapsed setters raise this event.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
}
