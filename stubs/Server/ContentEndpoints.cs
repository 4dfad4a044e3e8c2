// Stand-in for the app's REST server: localisation (languages, translations from
// src/Core/Translates.json, countries), messages, push-device registration, points, shop,
// transactions and the /media images.
namespace TorbeZo.Server;

static class ContentEndpoints
{
    const int TranslationCategoryId = 1187;

    public static void Map(WebApplication app, RouteGroupBuilder api, Store s, string? translatesPath)
    {
        // C1-C4: localisation.
        api.MapLookup(s, "localization/languages", (ctx, lang) => s.Languages.Select(l => new { id = l.Id, language = l.Language, isoCode = l.IsoCode }));

        api.MapGet("localization/translations", () => Results.Json(new[] { new { id = TranslationCategoryId, key = "OG App Translations", translations = Array.Empty<object>() } }));

        api.MapGet("localization/translations/{id:int}", (int id) =>
            id != TranslationCategoryId ? Results.NotFound()
            : Results.Text(translatesPath is not null && File.Exists(translatesPath) ? File.ReadAllText(translatesPath) : "[]", "application/json; charset=utf-8"));

        api.MapLookup(s, "localization/countries", (ctx, lang) => s.Countries.Select(c => new
        {
            id = c.Id,
            key = c.Key,
            translations = s.Languages.Select(l => new { langIsoCode = l.IsoCode, value = c.Name.Get(l.IsoCode) })
        }));

        // M1-M4: messages; only published ones (publishDate <= now), newest first, read flags per user.
        api.MapGet("messagebox/messages", (HttpContext ctx) =>
        {
            if (Api.Paging(ctx, 15, out var page, out var size) is { } bad)
                return bad;
            return s.WithUser(ctx, user =>
            {
                var (items, total, pages) = Api.Page(Published(s).OrderByDescending(m => m.PublishDate), page, size);
                return Results.Json(new { totalRecordCount = total, totalPages = pages, data = items.Select(m => MessageJson(m, user, ctx.Lang(s, user), ctx.Request.BaseUrl())).ToList() });
            });
        });

        api.MapGet("messagebox/messages/{id:int}", (HttpContext ctx, int id) => s.WithUser(ctx, user =>
            Published(s).FirstOrDefault(m => m.Id == id) is { } m
                ? Results.Json(MessageJson(m, user, ctx.Lang(s, user), ctx.Request.BaseUrl()))
                : Api.Error("Message_NotFound", StatusCodes.Status404NotFound)));

        api.MapGet("messagebox/amountunread", (HttpContext ctx) => s.WithUser(ctx, user =>
            Results.Json(new { data = Published(s).Count(m => !user.ReadMessages.Contains(m.Id)) })));

        api.MapPost("messagebox/messages/read/{id:int}", (HttpContext ctx, int id) => s.WithUser(ctx, user =>
        {
            if (!Published(s).Any(m => m.Id == id))
                return Api.Error("Message_NotFound", StatusCodes.Status404NotFound);
            user.ReadMessages.Add(id);
            return Api.Success();
        }));

        // N1-N3: push devices; anonymous allowed, linked to the user when a valid token is sent.
        void MapDevice(string path, Action<HttpContext, string, User?> act) =>
            api.MapPost("messagebox/notifications/" + path, (HttpContext ctx) => s.WithOptionalUser(ctx, user =>
            {
                if (ctx.Query("deviceToken") is not { Length: > 0 } token)
                    return Api.Error("Notification_DeviceTokenMissing");
                act(ctx, token, user);
                return Api.Success();
            }));
        MapDevice("RegisterDevice", (ctx, token, user) => s.Devices[token] = new Device(token, ctx.Query("platform") ?? "", user?.Id, LocationEndpoints.Now()));
        MapDevice("UnRegisterDevice", (ctx, token, user) => s.Devices.Remove(token));
        MapDevice("SendTestNotification", (ctx, token, user) =>
        {
            s.TestNotifications.Add(new TestNotification(token, ctx.Query("title"), ctx.Query("body"), LocationEndpoints.Now()));
            app.Logger.LogInformation("Test push to {Token}: {Title} / {Body}", token, ctx.Query("title"), ctx.Query("body"));
        });

        // P1-P7: points, shop and transactions.
        api.MapGet("points", (HttpContext ctx) => s.WithUser(ctx, user => Results.Json(new { data = user.Balance })));

        api.MapLookup(s, "points/products/categories", (ctx, lang) => s.Categories.Select(c => new { categoryId = c.Id, name = c.Name.Get(lang) }));
        api.MapLookup(s, "points/products/sortOptions", (ctx, lang) => s.SortOptions.ToDictionary(o => o.Key, o => o.Value.Get(lang)));
        api.MapGet("points/products", (HttpContext ctx) => s.WithOptionalUser(ctx, user =>
        {
            var categories = Api.Values(ctx, "categories").Select(v => int.TryParse(v, out var id) ? id : -1).ToList();
            var products = s.Products.Where(p => categories.Count == 0 || categories.Contains(p.CategoryId));
            products = ctx.Query("sortBy") switch
            {
                "popular" => products.OrderByDescending(p => p.Popularity),
                "pointsAsc" => products.OrderBy(p => p.CostInPoints),
                "pointsDesc" => products.OrderByDescending(p => p.CostInPoints),
                "newest" => products.OrderByDescending(p => p.CreatedAt),
                _ => products
            };
            return Results.Json(products.Select(p => ProductJson(p, ctx.Lang(s, user))));
        }));

        api.MapGet("points/products/{id:int}", (HttpContext ctx, int id) => s.WithOptionalUser(ctx, user =>
            s.Products.Find(p => p.Id == id) is { } product
                ? Results.Json(ProductJson(product, ctx.Lang(s, user)))
                : Api.Error("Shop_ProductNotFound", StatusCodes.Status404NotFound)));

        api.MapPost("points/products/order/{id:int}", (HttpContext ctx, int id) => s.WithUser(ctx, user =>
        {
            if (s.Products.Find(p => p.Id == id) is not { } product)
                return Api.Error("Shop_ProductNotFound", StatusCodes.Status404NotFound);
            var cost = product.CostInPoints;
            if (product.PointsCanBeSelected && ctx.Query("amountOfPoints") is { } amount)
                if (!int.TryParse(amount, out cost) || cost < product.CostInPoints)
                    return Api.Error("Shop_InvalidAmount");
            if (user.Balance < cost)
                return Api.Error("Shop_InsufficientPoints");
            var now = LocationEndpoints.Now();
            user.Transactions.Add(new Transaction { Type = "order", Description = product.Title, Points = -cost, CreatedAt = now });
            return Api.Success();
        }));

        api.MapGet("transactions", (HttpContext ctx) =>
        {
            if (Api.Paging(ctx, 20, out var page, out var size) is { } bad)
                return bad;
            return s.WithUser(ctx, user =>
            {
                var lang = ctx.Lang(s, user);
                var desc = !string.Equals(ctx.Query("SortDirection"), "asc", StringComparison.OrdinalIgnoreCase);
                Func<Transaction, object> key = ctx.Query("orderBy")?.ToLowerInvariant() switch
                {
                    "description" => t => t.Description.Get(lang),
                    "points" => t => t.Points,
                    _ => t => t.CreatedAt
                };
                var sorted = desc ? user.Transactions.OrderByDescending(key) : user.Transactions.OrderBy(key);
                var (items, total, pages) = Api.Page(sorted.ThenByDescending(t => t.CreatedAt), page, size);
                return Results.Json(new
                {
                    totalRecordCount = total,
                    totalPages = pages,
                    data = items.Select(t => new { description = t.Description.Get(lang), points = t.Points, type = t.Type, createdAt = t.CreatedAt })
                });
            });
        });

        // Every image url the server hands out (root-relative product images, icons, markers,
        // message images) answers with a blank PNG.
        app.MapGet("/media/{**path}", () => Results.Bytes(Api.BlankPng(), "image/png"));
    }

    static IEnumerable<Message> Published(Store s) => s.Messages.Where(m => m.PublishDate <= DateTime.UtcNow);

    static object MessageJson(Message m, User user, string lang, string baseUrl) => new
    {
        id = m.Id, title = m.Title.Get(lang), subTitle = m.SubTitle?.Get(lang), hasBeenRead = user.ReadMessages.Contains(m.Id),
        publishDate = m.PublishDate, imageUrl = $"{baseUrl}/media/messages/{m.Id}.png", text = m.Text?.Get(lang)
    };

    // Image urls are root-relative: the app puts its endpoint in front.
    static object ProductJson(Product p, string lang) => new
    {
        productId = p.Id, categoryId = p.CategoryId, title = p.Title.Get(lang), subTitle = p.SubTitle?.Get(lang),
        labels = p.Labels.Select(l => l.Get(lang)), description = p.Description?.Get(lang), costInPoints = p.CostInPoints,
        images = Enumerable.Range(1, Math.Max(1, p.Images)).Select(n => new { url = $"/media/products/{p.Id}-{n}.png" }),
        usPs = p.Usps.Select(u => u.Get(lang)), termsAndConditions = p.Terms?.Get(lang), pointsCanBeSelected = p.PointsCanBeSelected
    };
}
