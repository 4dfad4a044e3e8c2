using System.Globalization;
using Freed.Core;
using Freed.Core.Firebase.Analytics;
using Freed.Core.Modules;
using MvvmCross;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL;
using TorbeZo.Core.Commands;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Responses.Locations;
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Helpers;
using Xunit;

namespace TorbeZo.Tests;

/// <summary>
/// Rules of the Core code that need no server.
/// </summary>
public class CoreRulesTests
{
    [Fact]
    public void ValidationBodyMapsFieldsAndCodesAndUnknownNamesBecomeUnknown()
    {
        var helpers = Utils.GetValidationHelpersFromAccountException(
            """{"Email":["validationError_ValidEmail","validationError_Nonsense"],"email":["validationError_FieldRequired"]}""");

        Assert.Equal(ValidationType.Email, helpers[0].ValidationType);
        Assert.Equal([ValidationError.ValidEmail, ValidationError.Unknown], helpers[0].ValidationErrors);
        // Names are matched case-sensitively.
        Assert.Equal(ValidationType.Unknown, helpers[1].ValidationType);
        Assert.Empty(Utils.GetValidationHelpersFromAccountException("\"not an object\""));
    }

    [Fact]
    public async Task FilterQueryCarriesEveryChoiceAndStoresDefaultPaging()
    {
        await CoreApp.Create();
        var filter = new FilterRequest
        {
            CountryIso = ["NL", "", "BE"],
            SearchQuery = "Utrecht",
            SemiSupport = true,
            Fuel = new FuelTypeResponse { Key = "fuel", Type = "2", Label = "HVO100" },
            Planned = false,
            Latitude = 52.5,
            Longitude = 0,
            PageSize = 0
        };

        var query = filter.BuildQuery(isLoggedIn: true);

        Assert.Equal("?language=en-GB&countryIso=NL&countryIso=BE&searchQuery=Utrecht&semiSupport=True&fuels=2&planned=False"
                     + "&latitude=52.5&pageNumber=1&pageSize=15&ShowFavorites=true", query);
        Assert.Equal((1, 15), (filter.PageNumber, filter.PageSize));
        Assert.DoesNotContain("ShowFavorites", new FilterRequest().BuildQuery(isLoggedIn: false));
    }

    [Fact]
    public async Task LanguageIsTheStoredOneElseThePhoneLanguageElseEnglish()
    {
        await CoreApp.Create();
        Database.SaveItems<Language>([new() { Id = "1", Code = "en-GB" }, new() { Id = "2", Code = "nl-NL" }, new() { Id = "3", Code = "de-DE" }]);
        var phoneLanguage = CultureInfo.CurrentUICulture;
        try
        {
            CoreConfigAttribute.SetLanguageId(new Language());
            CultureInfo.CurrentUICulture = new CultureInfo("de-AT");
            Assert.Equal("de-DE", CoreConfigAttribute.GetLanguageId());

            CoreConfigAttribute.SetLanguageId(new Language { Code = "nl-NL" });
            Assert.Equal("nl-NL", CoreConfigAttribute.GetLanguageId());

            // A stored language the server no longer offers falls back to English.
            CoreConfigAttribute.SetLanguageId(new Language { Code = "fr-FR" });
            CoreConfigAttribute.GetLanguageId();
            Assert.Equal("en-GB", Mvx.IoCProvider.Resolve<CultureInfo>().Name);

            CoreConfigAttribute.SetLanguageId(new Language());
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal("en-GB", CoreConfigAttribute.GetLanguageId());
        }
        finally
        {
            CultureInfo.CurrentUICulture = phoneLanguage;
            CoreConfigAttribute.SetLanguageId(new Language());
        }
    }

    [Fact]
    public async Task CommandLogsItsTrackingTitleBeforeRunning()
    {
        await CoreApp.Create();
        var ran = false;

        new Command("TorbeZo.Core.ViewModels.Onboarding.IntroViewModel_Login", _ => ran = true).Execute();

        Assert.True(ran);
        Assert.Contains(Modules.GetModule<FreedFirebaseAnalytics>().Events, e => e.Name == "Command_Onboarding_Intro_Login");
    }

    [Fact]
    public async Task EndpointSettingReplacesTheFixedHosts()
    {
        await CoreApp.Create();
        var environment = Mvx.IoCProvider.Resolve<EnvironmentService>();
        var setting = System.Environment.GetEnvironmentVariable("TORBEZO_API_ENDPOINT");
        try
        {
            System.Environment.SetEnvironmentVariable("TORBEZO_API_ENDPOINT", null);
            Assert.Equal("https://app.example", environment.ApiEndpoint);

            System.Environment.SetEnvironmentVariable("TORBEZO_API_ENDPOINT", "http://127.0.0.1:5999");
            Assert.Equal("http://127.0.0.1:5999", environment.ApiEndpoint);
        }
        finally
        {
            System.Environment.SetEnvironmentVariable("TORBEZO_API_ENDPOINT", setting);
        }
    }

    [Fact]
    public async Task WithoutCachedTextsTheEmbeddedTranslationsAreUsed()
    {
        await CoreApp.Create();
        Assert.Equal("Common_NoInternetTitle", "Common_NoInternetTitle".Translate());

        CmsHelper.CheckLocalTranslates();

        Assert.NotEqual("Common_NoInternetTitle", "Common_NoInternetTitle".Translate("en-GB"));
        Assert.NotEqual("Common_NoInternetTitle".Translate("en-GB"), "Common_NoInternetTitle".Translate("nl-NL"));
    }
}
