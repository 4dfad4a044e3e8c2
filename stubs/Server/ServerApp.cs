// Stand-in for the app's REST server: builds the ASP.NET Core app (settings, seed data, routes)
// and holds the helpers every endpoint shares.
using System.IO.Compression;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace TorbeZo.Server;

// Entry point for Program.cs and for tests that start the server in-process.
// Settings (command line --Key=value or environment): TranslatesPath, SeedPath, TokenLifetimeSeconds.
public static class ServerApp
{
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
        builder.Services.ConfigureHttpJsonOptions(o =>
        {
            o.SerializerOptions.DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull;
            o.SerializerOptions.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
        });

        var config = builder.Configuration;
        var seedPath = config["SeedPath"] is { Length: > 0 } sp ? Path.GetFullPath(sp)
            : FindFile("seed.json", Path.Combine("stubs", "Server", "seed.json"))
              ?? throw new FileNotFoundException("seed.json not found; set SeedPath");
        var store = Store.Load(seedPath, TimeSpan.FromSeconds(config.GetValue("TokenLifetimeSeconds", 3600)));
        var translatesPath = config["TranslatesPath"] is { Length: > 0 } tp ? Path.GetFullPath(tp)
            : FindFile(null, Path.Combine("src", "Core", "Translates.json"));

        builder.Services.AddSingleton(store);
        var app = builder.Build();
        app.Logger.LogInformation("Seed {Seed}; translations {Translations}", seedPath, translatesPath ?? "(not found)");

        var api = app.MapGroup("/umbraco/api/v1");
        AccountEndpoints.Map(app, api, store);
        LocationEndpoints.Map(api, store);
        ContentEndpoints.Map(app, api, store, translatesPath);
        return app;
    }

    // Finds name beside the program, else relative in
    // the base or current directory or one of their parents.
    static string? FindFile(string? name, string relative)
    {
        if (name is not null && File.Exists(Path.Combine(AppContext.BaseDirectory, name)))
            return Path.Combine(AppContext.BaseDirectory, name);
        foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            for (var dir = new DirectoryInfo(start); dir is not null; dir = dir.Parent)
                if (File.Exists(Path.Combine(dir.FullName, relative)))
                    return Path.Combine(dir.FullName, relative);
        return null;
    }
}

// Helpers shared by the endpoints.
static class Api
{
    // Scheme and host of the incoming request, so the server never names a fixed host.
    public static string BaseUrl(this HttpRequest r) => $"{r.Scheme}://{r.Host}{r.PathBase}";

    // A GET of a reference list, answered in ?language= (else the user's culture, else en-GB).
    public static void MapLookup(this RouteGroupBuilder api, Store s, string path, Func<HttpContext, string, object> list) =>
        api.MapGet(path, (HttpContext ctx) => s.WithOptionalUser(ctx, user => Results.Json(list(ctx, ctx.Lang(s, user)))));

    public static IResult Success() => Results.Json(new { success = true });

    // A business error: the body is a JSON string key, shown by the app as
    // "<key>_Title" / "<key>_Body" (Utils.HandleException).
    public static IResult Error(string key, int status = StatusCodes.Status400BadRequest) => Results.Json(key, statusCode: status);

    // Validation errors: { "<ValidationType>": ["validationError_<ValidationError>", ...] }.
    public static IResult Invalid(Dictionary<string, List<string>> errors) => Results.Json(errors, statusCode: StatusCodes.Status400BadRequest);

    public static IResult Invalid(string type, string code) => Invalid(new() { [type] = ["validationError_" + code] });

    // 401 with an RFC-7807 problem-details body.
    public static IResult Unauthorized(HttpContext ctx, string detail)
    {
        ctx.Response.Headers.WWWAuthenticate = "Bearer";
        return Results.Json(new
        {
            type = "https://tools.ietf.org/html/rfc7235#section-3.1",
            title = "Unauthorized",
            status = 401,
            detail,
            instance = ctx.Request.Path.Value
        }, statusCode: StatusCodes.Status401Unauthorized, contentType: "application/problem+json");
    }

    // The bearer token, or null when none is sent ("Bearer " with nothing after it counts as none).
    public static string? BearerToken(HttpRequest r)
    {
        var header = r.Headers.Authorization.ToString().Trim();
        if (!header.StartsWith("Bearer", StringComparison.OrdinalIgnoreCase))
            return null;
        var token = header["Bearer".Length..].Trim();
        return token.Length == 0 ? null : token;
    }

    // The logged-in user, or null with the reason.
    public static User? CurrentUser(this Store s, HttpContext ctx, out string reason)
    {
        var token = BearerToken(ctx.Request);
        var user = token is null ? null : s.UserOfAccessToken(token);
        reason = token is null ? "No access token was sent." : user is null ? "The access token is unknown or has expired." : "";
        return user;
    }

    // Runs f for the logged-in user under the store lock; 401 when anonymous. The result is written
    // after the lock is released, so lazy sequences in it may only read data that never changes.
    public static IResult WithUser(this Store s, HttpContext ctx, Func<User, IResult> f)
    {
        lock (s.Gate)
            return s.CurrentUser(ctx, out var reason) is { } user ? f(user) : Unauthorized(ctx, reason);
    }

    // Runs f under the store lock with the user, who may be null (anonymous).
    public static IResult WithOptionalUser(this Store s, HttpContext ctx, Func<User?, IResult> f)
    {
        lock (s.Gate)
            return f(s.CurrentUser(ctx, out _));
    }

    public static string? Query(this HttpContext ctx, string name) => ctx.Request.Query[name].FirstOrDefault();

    // All values of a repeated and/or comma-separated parameter (countryIso=NL&countryIso=BE, categories=1,2).
    public static IEnumerable<string> Values(HttpContext ctx, string name) =>
        ctx.Request.Query[name].SelectMany(v => (v ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));

    // The language to answer in: ?language=, else the user's culture, else en-GB.
    public static string Lang(this HttpContext ctx, Store s, User? user = null) =>
        s.KnownLanguage(ctx.Query("language")) ?? s.KnownLanguage(user?.Culture) ?? "en-GB";

    // The JSON object in the body, or null when there is none.
    public static async Task<JsonElement?> ReadJson(HttpRequest r)
    {
        try
        {
            using var doc = await JsonDocument.ParseAsync(r.Body);
            return doc.RootElement.ValueKind == JsonValueKind.Object ? doc.RootElement.Clone() : null;
        }
        catch (JsonException)
        {
            return null;
        }
    }

    // A property matched case-insensitively, or null when absent.
    public static JsonElement? Prop(this JsonElement? e, string name)
    {
        if (e is { ValueKind: JsonValueKind.Object } obj)
            foreach (var p in obj.EnumerateObject())
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                    return p.Value;
        return null;
    }

    // A property as text (strings, numbers and booleans); null when absent or null.
    public static string? Str(this JsonElement? e, string name) => e.Prop(name) is { } v
        ? v.ValueKind switch
        {
            JsonValueKind.String => v.GetString(),
            JsonValueKind.Number or JsonValueKind.True or JsonValueKind.False => v.GetRawText(),
            _ => null
        }
        : null;

    public static bool Has(this JsonElement? e, string name) => e.Prop(name) is not null;

    public static bool IsTrue(string? value) => string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);

    // Reads pageNumber/pageSize (1-based; pageSize 0 = everything); a 400 when invalid.
    public static IResult? Paging(HttpContext ctx, int defaultSize, out int page, out int size)
    {
        size = defaultSize;
        page = 1;
        var p = ctx.Query("pageNumber");
        var z = ctx.Query("pageSize");
        if (p is not null && (!int.TryParse(p, out page) || page < 1))
            return Invalid("PageNumber", "PageNumberGreaterThanZero");
        if (z is not null && (!int.TryParse(z, out size) || size < 0))
            return Invalid("PageSize", "PageSizeGreaterThanOrEqualToZero");
        return null;
    }

    // One page: the items, the total count and the number of pages.
    public static (List<T> Items, int Total, int Pages) Page<T>(IEnumerable<T> all, int page, int size)
    {
        var list = all.ToList();
        if (size == 0)
            return (page == 1 ? list : [], list.Count, list.Count == 0 ? 0 : 1);
        return (list.Skip((page - 1) * size).Take(size).ToList(), list.Count, (list.Count + size - 1) / size);
    }

    static byte[]? _png;

    // A blank 16x16 white PNG, built in code (no image files in the repository).
    public static byte[] BlankPng() => _png ??= BuildPng(16);

    static byte[] BuildPng(int size)
    {
        var rows = new byte[(size * 3 + 1) * size]; // each row: filter byte 0, then white RGB pixels
        for (var i = 0; i < rows.Length; i++)
            rows[i] = i % (size * 3 + 1) == 0 ? (byte)0 : (byte)0xFF;
        using var zipped = new MemoryStream();
        using (var z = new ZLibStream(zipped, CompressionLevel.Optimal, true))
            z.Write(rows);
        byte[] header = [0, 0, 0, (byte)size, 0, 0, 0, (byte)size, 8, 2, 0, 0, 0]; // 8-bit RGB
        using var png = new MemoryStream();
        png.Write([0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A]);
        foreach (var (type, data) in new[] { ("IHDR", header), ("IDAT", zipped.ToArray()), ("IEND", []) })
        {
            byte[] chunk = [.. System.Text.Encoding.ASCII.GetBytes(type), .. data];
            png.Write(BigEndian((uint)data.Length));
            png.Write(chunk);
            png.Write(BigEndian(Crc32(chunk)));
        }
        return png.ToArray();
    }

    static byte[] BigEndian(uint v) => [(byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v];

    static uint Crc32(byte[] data)
    {
        var crc = 0xFFFFFFFFu;
        foreach (var b in data)
        {
            crc ^= b;
            for (var k = 0; k < 8; k++)
                crc = (crc & 1) != 0 ? 0xEDB88320u ^ (crc >> 1) : crc >> 1;
        }
        return ~crc;
    }
}
