// Stand-in for the app's REST server: stations ("refuelinglocations") with search, filters,
// distance sorting and facet counts, favourites, check-ins, outage reports and the station lookups.
using System.Globalization;

namespace TorbeZo.Server;

// One FilterDataResponse entry (metaData, fuels, payment methods).
record FilterData(string Key, string? Type = null, string? Label = null, string? FullName = null, int? Count = null, string? IconUrl = null, string? PriceString = null);

// The station filter of the query (FilterRequest.BuildQuery); groups are ANDed.
sealed class StationFilter
{
    public string[] Countries = [];
    public string? Search;
    public bool Semi, Available, NotAvailable, Planned;
    public int[] Fuels = [];
    static readonly CompareInfo Compare = CultureInfo.InvariantCulture.CompareInfo;

    public static StationFilter From(HttpContext ctx) => new()
    {
        Countries = Api.Values(ctx, "countryIso").ToArray(),
        Search = ctx.Query("searchQuery")?.Trim() is { Length: > 0 } q ? q : null,
        Semi = Api.IsTrue(ctx.Query("semiSupport")),
        Fuels = Api.Values(ctx, "fuels").Select(v => int.TryParse(v, out var id) ? id : -1).ToArray(),
        Available = Api.IsTrue(ctx.Query("available")),
        NotAvailable = Api.IsTrue(ctx.Query("notAvailable")),
        Planned = Api.IsTrue(ctx.Query("planned")),
    };

    // available = Open/PartialOutage, notAvailable = InOutage/InMaintenance, planned = Planned.
    public static string StatusGroup(string status) => status switch
    {
        "InOutage" or "InMaintenance" => "notAvailable",
        "Planned" => "planned",
        _ => "available"
    };

    // True when the station passes every group except skip (used for facet counts).
    public bool Match(Station st, string? skip = null)
    {
        if (skip != "country" && Countries.Length > 0 && !Countries.Contains(st.Country, StringComparer.OrdinalIgnoreCase))
            return false;
        if (Search is not null && !new[] { st.Name, st.Address, st.ZipCode, st.City }.Any(t => Compare.IndexOf(t, Search, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace) >= 0))
            return false;
        if (skip != "semiSupport" && Semi && !st.SemiSupport)
            return false;
        if (skip != "fuel" && Fuels.Length > 0 && !Fuels.Any(st.Fuels.ContainsKey))
            return false;
        if (skip != "status" && (Available || NotAvailable || Planned))
        {
            var group = StatusGroup(st.Status);
            if (!(Available && group == "available" || NotAvailable && group == "notAvailable" || Planned && group == "planned"))
                return false;
        }
        return true;
    }
}

static class LocationEndpoints
{
    static readonly string[] StatusIcons = ["all", "open", "inmaintenance", "inoutage", "partialoutage"];

    public static void Map(RouteGroupBuilder api, Store s)
    {
        // C5-C8: lookups.
        api.MapLookup(s, "refuelinglocations/fuels", (ctx, lang) =>
            s.Fuels.Select(f => FuelData(f, lang, ctx.Request.BaseUrl(), s.Stations.Count(st => st.Fuels.ContainsKey(f.Id)))));
        api.MapLookup(s, "refuelinglocations/outage/types", (ctx, lang) =>
            s.OutageTypes.Select(o => new { title = o.Title.Get(lang), description = o.Description.Get(lang) }));
        api.MapLookup(s, "refuelinglocations/vehicleTypes", (ctx, lang) => s.VehicleTypes.Select(v =>
            new { id = v.Id, name = v.Name.Get(lang), url = $"{ctx.Request.BaseUrl()}/media/icons/vehicle-{v.Id}.png", isSemiTruck = v.IsSemiTruck }));
        api.MapLookup(s, "refuelinglocations/paymentMethods", (ctx, lang) => s.PaymentMethods.Select(p =>
            new FilterData("paymentMethod", p.Id.ToString(), p.Label.Get(lang), p.Label.Get(lang), IconUrl: $"{ctx.Request.BaseUrl()}/media/icons/payment-{p.Id}.png")));

        // L1: search. Anonymous when no (valid) token is sent; isFavorite needs a user and ShowFavorites=true.
        api.MapGet("refuelinglocations", (HttpContext ctx) =>
        {
            if (Api.Paging(ctx, 15, out var page, out var size) is { } bad)
                return bad;
            return s.WithOptionalUser(ctx, user =>
            {
                var lang = ctx.Lang(s, user);
                var baseUrl = ctx.Request.BaseUrl();
                var filter = StationFilter.From(ctx);
                var lat = ParseDouble(ctx.Query("latitude"));
                var lon = ParseDouble(ctx.Query("longitude"));
                var found = s.Stations.Where(st => filter.Match(st))
                    .Select(st => (Station: st, Distance: lat is { } la && lon is { } lo ? Math.Round(Haversine(la, lo, st.Lat, st.Lon), 2) : (double?)null));
                found = lat is not null && lon is not null
                    ? found.OrderBy(x => x.Distance)
                    : found.OrderBy(x => x.Station.Name, StringComparer.CurrentCultureIgnoreCase);
                var (items, total, pages) = Api.Page(found, page, size);
                var favorites = user is not null && Api.IsTrue(ctx.Query("ShowFavorites")) ? user.Favorites.Select(f => f.StationId).ToHashSet() : [];
                return Results.Json(new
                {
                    totalRecordCount = total,
                    totalPages = pages,
                    refuelingLocations = items.Select(x => StationJson(s, x.Station, lang, baseUrl, favorites.Contains(x.Station.Id), x.Distance)),
                    metaData = MetaData(s, filter, lang, baseUrl)
                });
            });
        });

        // L2: one check-in per station per user per (UTC) day.
        api.MapPost("refuelinglocations/checkin/{id:int}", (HttpContext ctx, int id) => s.WithUser(ctx, user =>
        {
            if (s.Stations.Find(st => st.Id == id) is not { } station)
                return Api.Error("CheckIn_LocationNotFound", StatusCodes.Status404NotFound);
            var now = Now();
            if (user.Transactions.Any(t => t.Type == "checkin" && t.StationId == id && t.CreatedAt.Date == now.Date))
                return Api.Error("CheckIn_AlreadyCheckedIn");
            var description = new Loc(s.Languages.ToDictionary(l => Loc.Lang2(l.IsoCode), l => string.Format(s.Text("checkIn", l.IsoCode), station.Name)));
            user.Transactions.Add(new Transaction { Type = "checkin", Description = description, Points = s.CheckInPoints, CreatedAt = now, StationId = id });
            return Api.Success();
        }));

        // L3: outage report (PascalCase body); the report and its decoded images are kept.
        api.MapPost("refuelinglocations/outage/report", async (HttpContext ctx) =>
        {
            var body = await Api.ReadJson(ctx.Request);
            return s.WithUser(ctx, user =>
            {
                if (!int.TryParse(body.Str("LocationId"), out var id) || !s.Stations.Any(st => st.Id == id))
                    return Api.Error("Location_NotFound", StatusCodes.Status404NotFound);
                var type = body.Str("OutageType")?.Trim() ?? "";
                var known = s.OutageTypes.FirstOrDefault(o => o.Title.Any(t => type.StartsWith(t, StringComparison.OrdinalIgnoreCase)));
                if (known is null)
                    return Api.Error("Outage_InvalidType");
                var images = new List<byte[]>();
                if (body.Prop("Images") is { ValueKind: System.Text.Json.JsonValueKind.Array } list)
                    foreach (var item in list.EnumerateArray())
                    {
                        var data = item.ValueKind == System.Text.Json.JsonValueKind.String ? item.GetString()! : "";
                        try { images.Add(Convert.FromBase64String(data[(data.IndexOf(',') + 1)..])); }
                        catch (FormatException) { return Api.Error("Outage_InvalidImage"); }
                    }
                s.OutageReports.Add(new OutageReport(user.Id, id, known.Title.Get("en"), body.Str("Comment"), Api.IsTrue(body.Str("ContactMeAboutTheOutage")), images, Now()));
                return Api.Success();
            });
        });

        // L4-L6: favourites.
        api.MapPost("refuelinglocations/favorites/{id:int}", (HttpContext ctx, int id) => s.WithUser(ctx, user =>
        {
            if (!s.Stations.Any(st => st.Id == id))
                return Api.Error("Location_NotFound", StatusCodes.Status404NotFound);
            if (!user.Favorites.Any(f => f.StationId == id))
                user.Favorites.Add(new Favorite { StationId = id, CreatedAt = Now() });
            return Api.Success();
        }));

        api.MapDelete("refuelinglocations/favorites/{id:int}", (HttpContext ctx, int id) => s.WithUser(ctx, user =>
        {
            user.Favorites.RemoveAll(f => f.StationId == id);
            return Results.NoContent();
        }));

        api.MapGet("refuelinglocations/favorites", (HttpContext ctx) =>
        {
            if (Api.Paging(ctx, 15, out var page, out var size) is { } bad)
                return bad;
            return s.WithUser(ctx, user =>
            {
                var lang = ctx.Lang(s, user);
                var favorites = user.Favorites.OrderByDescending(f => f.CreatedAt)
                    .Select(f => (Favorite: f, Station: s.Stations.Find(st => st.Id == f.StationId))).Where(x => x.Station is not null);
                var (items, total, pages) = Api.Page(favorites, page, size);
                return Results.Json(new
                {
                    totalRecordCount = total,
                    totalPages = pages,
                    data = items.Select(x => new { refuelingLocation = StationJson(s, x.Station!, lang, ctx.Request.BaseUrl(), true, null), createdAt = x.Favorite.CreatedAt })
                });
            });
        });
    }

    public static DateTime Now()
    {
        var now = DateTime.UtcNow;
        return new DateTime(now.Ticks - now.Ticks % TimeSpan.TicksPerSecond, DateTimeKind.Utc);
    }

    static double? ParseDouble(string? value) =>
        double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) && d != 0 ? d : null;

    // Great-circle distance in kilometres.
    static double Haversine(double lat1, double lon1, double lat2, double lon2)
    {
        static double Rad(double d) => d * Math.PI / 180;
        var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
        return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
    }

    static FilterData FuelData(Fuel f, string lang, string baseUrl, int count) =>
        new("fuel", f.Id.ToString(), f.Label.Get(lang), f.FullName.Get(lang), count, $"{baseUrl}/media/icons/fuel-{f.Id}.png");

    // Status marker icons, fuel marker icons and the filter facets with counts: each count is the
    // number of stations that pass the other filter groups and have that option.
    static List<FilterData> MetaData(Store s, StationFilter filter, string lang, string baseUrl)
    {
        int Count(string group, Func<Station, bool> option) => s.Stations.Count(st => filter.Match(st, group) && option(st));
        var list = StatusIcons.Select(key => new FilterData(key, IconUrl: $"{baseUrl}/media/markers/{key}.png")).ToList();
        list.AddRange(s.Fuels.Select(f => FuelData(f, lang, baseUrl, Count("fuel", st => st.Fuels.ContainsKey(f.Id))) with { IconUrl = $"{baseUrl}/media/markers/fuel-{f.Id}.png" }));
        list.AddRange(s.Countries.Select(c => new FilterData("country", c.Key, c.Name.Get(lang), c.Name.Get(lang), Count("country", st => st.Country == c.Key))));
        foreach (var key in new[] { "available", "notAvailable", "planned" })
            list.Add(new FilterData(key, key, s.Text(key, lang), s.Text(key, lang), Count("status", st => StationFilter.StatusGroup(st.Status) == key),
                key == "planned" ? $"{baseUrl}/media/markers/planned.png" : null));
        list.Add(new FilterData("semiSupport", "semiSupport", s.Text("semiSupport", lang), s.Text("semiSupport", lang), Count("semiSupport", st => st.SemiSupport)));
        return list;
    }

    // The station as the app's LocationResponse reads it (server.md §5.12, with aliases).
    public static object StationJson(Store s, Station st, string lang, string baseUrl, bool isFavorite, double? distance)
    {
        var currency = s.Countries.Find(c => c.Key == st.Country)?.Currency ?? "€";
        string Price(decimal p) => $"{currency} " + (Loc.Lang2(lang) == "nl" ? p.ToString("0.00#", CultureInfo.InvariantCulture).Replace('.', ',') : p.ToString("0.00#", CultureInfo.InvariantCulture));
        var shop = Week(s, st.ShopHours, lang);
        return new
        {
            locationId = st.Id, id = st.Id, name = st.Name, title = st.Name,
            address = st.Address, zipCode = st.ZipCode, city = st.City, countryIso = st.Country, displayZipCodeAndCity = $"{st.ZipCode} {st.City}",
            latitude = st.Lat, longitude = st.Lon, status = st.Status, semiSupport = st.SemiSupport, alwaysOpen = st.AlwaysOpen,
            openingHours = Week(s, st.Hours, lang),
            shopOpeningHours = shop.Count == 0 ? "" : $"<p>{string.Join("<br/>", shop)}</p>",
            serviceNote = st.ServiceNote?.Get(lang) ?? "",
            isFavorite, fuelTypes = st.Fuels.Keys, paymentMethods = st.Payments,
            fuelOutages = st.Outages.Select(o => new { id = o.Key, message = o.Value.Get(lang) }),
            fuelPrices = st.Fuels.Where(f => f.Value is not null).Select(f =>
                new FilterData("fuel", f.Key.ToString(), s.Fuels.Find(x => x.Id == f.Key)?.Label.Get(lang), PriceString: Price(f.Value!.Value))),
            distance,
            markerUrl = $"{baseUrl}/media/markers/{st.Status.ToLowerInvariant()}.png"
        };
    }

    // Seven lines "Monday 06:00 - 22:00" from 1 (every day), 3 (Mon-Fri, Sat, Sun) or 7 entries.
    static List<string> Week(Store s, string[] hours, string lang)
    {
        var days = s.Text("weekdays", lang).Split(',');
        string[] perDay = hours.Length switch
        {
            0 => [],
            1 => Enumerable.Repeat(hours[0], 7).ToArray(),
            3 => [.. Enumerable.Repeat(hours[0], 5), hours[1], hours[2]],
            _ => hours
        };
        return perDay.Take(7).Select((h, i) => $"{days[i]} {(h == "closed" ? s.Text("closed", lang) : h.Replace("-", " - "))}").ToList();
    }
}
