// Stand-in for the app's REST server: OAuth tokens (/oauth/token, /oauth/revoke), the account
// endpoints and the forgot-password page.
using System.Globalization;
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace TorbeZo.Server;

static class AccountEndpoints
{
    public static void Map(WebApplication app, RouteGroupBuilder api, Store s)
    {
        // O1/O2: login (grant_type=password) and refresh (grant_type=refresh_token).
        app.MapPost("/oauth/token", async (HttpContext ctx) =>
        {
            var body = await Api.ReadJson(ctx.Request);
            var grant = body.Str("grant_type");
            var device = body.Str("device") ?? "";
            lock (s.Gate)
            {
                User? user;
                if (grant == "password")
                {
                    user = s.FindUser(body.Str("username"));
                    if (user is null || !Store.VerifyPassword(body.Str("password"), user.PasswordHash))
                        return Api.Unauthorized(ctx, "The e-mail address or password is incorrect.");
                }
                else if (grant == "refresh_token")
                {
                    var old = body.Str("refresh_token");
                    if (old is null || !s.RefreshTokens.Remove(old, out var t) || t.ExpiresAt <= DateTime.UtcNow || t.Device != device
                        || (user = s.Users.FirstOrDefault(u => u.Id == t.UserId)) is null)
                        return Api.Unauthorized(ctx, "The refresh token is unknown, expired or revoked.");
                }
                else
                    return Api.Invalid("GrantType", "InvalidGrantType");

                if (s.KnownLanguage(body.Str("language")) is { } language)
                    user.Culture = language;
                var (access, refresh) = s.IssueTokens(user, device);
                return Results.Json(new
                {
                    access_token = access.Value,
                    refresh_token = refresh.Value,
                    token_type = "Bearer",
                    expires_in = (int)s.AccessLifetime.TotalSeconds
                });
            }
        });

        // O3: revoke the refresh token and the device's tokens; 204 is the only success.
        app.MapPost("/oauth/revoke", async (HttpContext ctx) =>
        {
            var body = await Api.ReadJson(ctx.Request);
            return s.WithUser(ctx, user =>
            {
                if (body.Str("refresh_token") is { } refresh && s.RefreshTokens.TryGetValue(refresh, out var t) && t.UserId == user.Id)
                    s.RefreshTokens.Remove(refresh);
                s.RevokeTokens(user.Id, body.Str("device") ?? s.AccessTokens[Api.BearerToken(ctx.Request)!].Device);
                return Results.NoContent();
            });
        });

        // A1
        api.MapGet("account", (HttpContext ctx) => s.WithUser(ctx, u => Results.Json(AccountJson(u))));

        // A2: registration.
        api.MapPost("account", async (HttpContext ctx) =>
        {
            var body = await Api.ReadJson(ctx.Request);
            var password = body.Str("password") ?? body.Str("newPassword");
            lock (s.Gate)
            {
                var user = new User();
                var errors = Apply(s, user, body, creating: true);
                PasswordRules(password, errors);
                if (errors.Count > 0)
                    return Api.Invalid(errors);
                if (s.FindUser(user.Email) is not null)
                    return Api.Error("Account_EmailAlreadyExists", StatusCodes.Status409Conflict);
                user.Id = s.Users.Select(u => u.Id).DefaultIfEmpty(0).Max() + 1;
                user.PasswordHash = Store.HashPassword(password!);
                s.Users.Add(user);
                return Api.Success();
            }
        });

        // A3: profile update (fields that are sent replace the stored ones) and password change.
        api.MapPatch("account", async (HttpContext ctx) =>
        {
            var body = await Api.ReadJson(ctx.Request);
            return s.WithUser(ctx, user =>
            {
                var copy = user.Clone();
                var errors = Apply(s, copy, body, creating: false);
                var newPassword = body.Str("newPassword");
                if (!string.IsNullOrEmpty(newPassword))
                    PasswordRules(newPassword, errors);
                if (errors.Count > 0)
                    return Api.Invalid(errors);
                if (!string.IsNullOrEmpty(newPassword) && !Store.VerifyPassword(body.Str("oldPassword"), user.PasswordHash))
                    return Api.Error("Account_InvalidOldPassword");
                if (s.FindUser(copy.Email) is { } other && other != user)
                    return Api.Error("Account_EmailAlreadyExists", StatusCodes.Status409Conflict);
                Apply(s, user, body, creating: false);
                if (!string.IsNullOrEmpty(newPassword))
                    user.PasswordHash = Store.HashPassword(newPassword);
                return Api.Success();
            });
        });

        // A4: delete the account and everything that belongs to it; 204 is the only success.
        api.MapDelete("account", (HttpContext ctx) => s.WithUser(ctx, user =>
        {
            s.RevokeTokens(user.Id);
            foreach (var d in s.Devices.Values.Where(d => d.UserId == user.Id).ToList())
                s.Devices.Remove(d.DeviceToken);
            s.Users.Remove(user);
            return Results.NoContent();
        }));

        // A5: the url of the page below.
        api.MapGet("account/forgot-password", (HttpContext ctx) =>
        {
            lock (s.Gate)
                return Results.Json(new { data = $"{ctx.Request.BaseUrl()}/account/reset-password?language={ctx.Lang(s)}" });
        });

        app.MapGet("/account/reset-password", (HttpContext ctx) => ResetPage(s, ctx.Lang(s), null));
        app.MapPost("/account/reset-password", async (HttpContext ctx) =>
        {
            var form = ctx.Request.HasFormContentType ? await ctx.Request.ReadFormAsync() : null;
            app.Logger.LogInformation("Password reset asked for {Email}", form?["email"].ToString());
            return ResetPage(s, ctx.Lang(s), s.Text("resetSent", ctx.Lang(s)));
        });
    }

    static IResult ResetPage(Store s, string lang, string? done)
    {
        string T(string key) => WebUtility.HtmlEncode(s.Text(key, lang));
        var content = done is not null
            ? $"<p>{WebUtility.HtmlEncode(done)}</p>"
            : $"<p>{T("resetBody")}</p><form method=\"post\"><input type=\"email\" name=\"email\" required> <button>{T("resetButton")}</button></form>";
        return Results.Content($"<!DOCTYPE html><html lang=\"{lang}\"><head><meta charset=\"utf-8\"><meta name=\"viewport\" content=\"width=device-width\">" +
            $"<title>{T("resetTitle")}</title></head><body><h1>{T("resetTitle")}</h1>{content}</body></html>", "text/html; charset=utf-8");
    }

    public static object AccountJson(User u) => new
    {
        culture = u.Culture, roles = u.Roles, email = u.Email, firstName = u.FirstName, lastName = u.LastName,
        dateOfBirth = u.DateOfBirth, phoneNumber = u.PhoneNumber, points = u.Balance, companyName = u.CompanyName,
        street = u.Street, houseNumber = u.HouseNumber, houseNumberAddition = u.HouseNumberAddition, zipCode = u.ZipCode,
        city = u.City, country = u.Country, vehicleTypeId = u.VehicleTypeId, fuelTypeId = u.FuelTypeId
    };

    static readonly Regex EmailFormat = new(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");
    static readonly Regex PhoneFormat = new(@"^\+?[0-9 ()-]{6,20}$");
    static readonly Dictionary<string, Regex> ZipFormats = new(StringComparer.OrdinalIgnoreCase)
    {
        ["NL"] = new(@"^\d{4} ?[A-Za-z]{2}$"), ["BE"] = new(@"^\d{4}$"), ["DK"] = new(@"^\d{4}$"),
        ["LU"] = new(@"^(L-)?\d{4}$"), ["DE"] = new(@"^\d{5}$"), ["FR"] = new(@"^\d{5}$")
    };

    // Copies the profile fields present in body onto user
    // and returns the validation errors of the result (server.md §6.8).
    static Dictionary<string, List<string>> Apply(Store s, User user, JsonElement? body, bool creating)
    {
        var errors = new Dictionary<string, List<string>>();
        void Add(string type, string code) => (errors.TryGetValue(type, out var l) ? l : errors[type] = []).Add("validationError_" + code);
        string Text(string name, string current) => body.Has(name) ? (body.Str(name) ?? "").Trim() : current;

        user.Email = Text("email", user.Email);
        user.FirstName = Text("firstName", user.FirstName);
        user.LastName = Text("lastName", user.LastName);
        user.PhoneNumber = Text("phoneNumber", user.PhoneNumber);
        user.CompanyName = Text("companyName", user.CompanyName);
        user.Street = Text("street", user.Street);
        user.HouseNumber = Text("houseNumber", user.HouseNumber);
        user.HouseNumberAddition = Text("houseNumberAddition", user.HouseNumberAddition);
        user.ZipCode = Text("zipCode", user.ZipCode);
        user.City = Text("city", user.City);

        if (user.Email.Length == 0) Add("Email", "FieldRequired");
        else if (!EmailFormat.IsMatch(user.Email)) Add("Email", "ValidEmail");
        if (user.FirstName.Length == 0) Add("FirstName", "FieldRequired");
        if (user.LastName.Length == 0) Add("LastName", "FieldRequired");
        if (user.PhoneNumber.Length > 0 && !PhoneFormat.IsMatch(user.PhoneNumber)) Add("PhoneNumber", "PhoneNumberFormat");
        if (user.HouseNumber.Length > 0)
        {
            if (!user.HouseNumber.All(char.IsAsciiDigit)) Add("HouseNumber", "HouseNumberFormat");
            else if (user.HouseNumber.All(c => c == '0')) Add("HouseNumber", "HouseNumberNotZero");
        }

        if (body.Has("country"))
        {
            var value = Text("country", "");
            var country = s.Countries.FirstOrDefault(c => string.Equals(c.Key, value, StringComparison.OrdinalIgnoreCase)
                || c.Id.ToString() == value || c.Name.Any(n => string.Equals(n, value, StringComparison.OrdinalIgnoreCase)));
            if (value.Length > 0 && country is null) Add("Country", "InvalidCountry");
            user.Country = country?.Key ?? value;
        }
        if (user.ZipCode.Length > 0 && ZipFormats.TryGetValue(user.Country, out var zip) && !zip.IsMatch(user.ZipCode))
            Add("ZipCode", "ZipCodeFormat");

        if (body.Has("dateOfBirth"))
        {
            var value = body.Str("dateOfBirth");
            if (string.IsNullOrEmpty(value)) user.DateOfBirth = null;
            else if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date) && date < DateTime.Now && date.Year >= 1900)
                user.DateOfBirth = DateTime.SpecifyKind(date.Date, DateTimeKind.Unspecified);
            else Add("DateOfBirth", "DateOfBirthInvalid");
        }

        if (body.Has("vehicleTypeId"))
            user.VehicleTypeId = Reference(body.Str("vehicleTypeId"), s.VehicleTypes.Select(v => v.Id), "Vehicle", Add);
        if (body.Has("fuelTypeId"))
            user.FuelTypeId = Reference(body.Str("fuelTypeId"), s.Fuels.Select(f => f.Id), "Fuel", Add);

        if (body.Has("culture") || creating)
        {
            var culture = body.Str("culture");
            if (string.IsNullOrEmpty(culture)) user.Culture = creating ? "en-GB" : user.Culture;
            else if (s.KnownLanguage(culture) is { } known) user.Culture = known;
            else Add("Culture", "CultureFormat");
        }
        return errors;
    }

    // An id from a list ("" or 0 = none); an unknown id is reported as FieldRequired.
    static int Reference(string? value, IEnumerable<int> ids, string type, Action<string, string> add)
    {
        if (string.IsNullOrWhiteSpace(value) || value == "0")
            return 0;
        if (int.TryParse(value, out var id) && ids.Contains(id))
            return id;
        add(type, "FieldRequired");
        return 0;
    }

    // At least 8 characters with a lower-case and an upper-case letter, a digit and another character.
    static void PasswordRules(string? password, Dictionary<string, List<string>> errors)
    {
        var codes = new List<string>();
        if (string.IsNullOrEmpty(password)) codes.Add("FieldRequired");
        else
        {
            if (password.Length < 8) codes.Add("PasswordComplexity");
            if (!password.Any(char.IsLower)) codes.Add("PasswordLowerCaseLetter");
            if (!password.Any(char.IsUpper)) codes.Add("PasswordUpperCaseLetter");
            if (!password.Any(char.IsDigit)) codes.Add("PasswordNumber");
            if (password.All(char.IsLetterOrDigit)) codes.Add("PasswordSpecialCharacter");
        }
        if (codes.Count > 0)
            errors["NewPassword"] = codes.Select(c => "validationError_" + c).ToList();
    }
}
