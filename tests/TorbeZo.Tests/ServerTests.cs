/*
 * Exercises the app's core clients and services directly, without screens. Each test starts a
 * server, builds the core app with CoreApp.Create and resolves services from the MvvmCross IoC
 * provider. Logging in goes through the token holder, which stores tokens in preferences and
 * refreshes them when they expire. The account, message, location and points services then act as
 * that user.
 */
using Freed.Core.RestApi.BL.Exceptions;
using Microsoft.Maui.Storage;
using MvvmCross;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.SAL.Inputs.Account;
using TorbeZo.Core.SAL.Inputs.Location;
using TorbeZo.Core.SAL.Inputs.OAuth;
using TorbeZo.Core.Services;
using TorbeZo.Core.Services.Contracts;
using Xunit;

namespace TorbeZo.Tests;

/// <summary>
/// The app's own clients and services against the server stand-in.
/// </summary>
public class ServerTests
{
    /// <summary>
    /// Seed user credentials the server accepts. PhoneApp and OnboardingTests log in with these
    /// same values.
    /// </summary>
    internal const string Email = "demo@torbezo.test";
    internal const string Password = "Demo1234!";

    private static T Resolve<T>() where T : class => Mvx.IoCProvider.Resolve<T>();

    /// <summary>
    /// Logs in through the shared token holder so that later API calls carry its tokens. The caller
    /// must have run CoreApp.Create first.
    /// </summary>
    private static async Task<ITokenHolder> LogIn()
    {
        var tokenHolder = Resolve<ITokenHolder>();
        await tokenHolder.Login(new LoginRequest { Email = Email, Password = Password });
        return tokenHolder;
    }

    [Fact]
    public async Task LoginStoresTokensAndAnExpiredTokenIsRefreshed()
    {
        // Tokens expire after one second, so the 1200 ms wait below outlasts them and GetToken
        // must refresh the token rather than reuse it.
        await using var server = await TestServer.Start(tokenLifetimeSeconds: 1);
        await CoreApp.Create();

        var tokenHolder = await LogIn();
        var first = Resolve<IPreferences>().Get<string>("AccessToken", null);
        await Task.Delay(1200);
        var refreshed = await tokenHolder.GetToken();

        Assert.True(tokenHolder.IsLoggedIn);
        Assert.NotNull(first);
        // The refreshed token must differ from the first one stored under AccessToken.
        Assert.NotEqual(first, refreshed);
        Assert.Equal(Email, (await Resolve<IAccountApi>().FetchAccount()).Email);
    }

    [Fact]
    public async Task WrongPasswordIsRefusedAndA401OnRefreshLogsOut()
    {
        await using var server = await TestServer.Start(tokenLifetimeSeconds: 1);
        await CoreApp.Create();
        var tokenHolder = Resolve<ITokenHolder>();

        await Assert.ThrowsAnyAsync<Exception>(() => tokenHolder.Login(new LoginRequest { Email = Email, Password = "wrong" }));
        Assert.False(tokenHolder.IsLoggedIn);

        await LogIn();
        // Deleting the account leaves the stored refresh token with no user behind it. Once the
        // access token expires, GetToken's refresh is refused and the holder ends logged out.
        Assert.True(await Resolve<IAccountApi>().DeleteAccount());
        await Task.Delay(1200);

        await Assert.ThrowsAnyAsync<Exception>(() => tokenHolder.GetToken());
        Assert.False(tokenHolder.IsLoggedIn);
    }

    [Fact]
    public async Task RejectedRegistrationReachesTheFieldErrors()
    {
        await using var server = await TestServer.Start();
        await CoreApp.Create();

        var error = await Assert.ThrowsAsync<RestException>(() => Resolve<IAccountApi>().CreateAccount(
            new CreateAccountRequest { Email = "not-an-e-mail", Password = "abcd", FirstName = "A", LastName = "B" }));
        // The error body is parsed into per-field validation helpers, and the e-mail helper must
        // carry ValidEmail.
        var helpers = Utils.GetValidationHelpersFromAccountException(error.Content);

        Assert.Contains(helpers, h => h.ValidationType == ValidationType.Email && h.ValidationErrors.Contains(ValidationError.ValidEmail));
    }

    [Fact]
    public async Task LoginServiceCachesTheAccountUntilForcedOrLoggedOut()
    {
        await using var server = await TestServer.Start();
        await CoreApp.Create();
        var loginService = Resolve<LoginService>();
        // Without a session, FetchMe returns null.
        Assert.Null(await loginService.FetchMe(false));

        var tokenHolder = await LogIn();
        var me = await loginService.FetchMe(false);

        Assert.Equal("Demo", me.FirstName);
        // FetchMe(false) returns the same cached object, while FetchMe(true) fetches again and
        // yields a different instance.
        Assert.Same(me, await loginService.FetchMe(false));
        Assert.NotSame(me, await loginService.FetchMe(true));
        await tokenHolder.Logout();
        // Logging out drops the cached account, so the unforced fetch is null again.
        Assert.Null(await loginService.FetchMe(false));
    }

    [Fact]
    public async Task StationsArePagedUntilTheLastPage()
    {
        await using var server = await TestServer.Start();
        await CoreApp.Create();

        // With a page size of 10, the first page holds exactly 10. Loading continues until
        // CurrentPage reaches TotalPages.
        var stations = await Resolve<FuelingLocationService>().FetchLocations(new FilterRequest { PageSize = 10 });
        var total = stations.StartResponse.TotalPages;
        Assert.Equal(10, stations.Count);
        while (stations.CurrentPage < total)
            await stations.LoadMore();
        var count = stations.Count;
        await stations.LoadMore();

        // The total must fit in the last page. For example, with 3 pages it lies between 21 and
        // 30. An extra LoadMore past the end adds nothing, and distinct ids show that no page was
        // appended twice.
        Assert.InRange(count, 10 * (total - 1) + 1, 10 * total);
        Assert.Equal(count, stations.Count);
        Assert.Equal(count, stations.Select(s => s.Id).Distinct().Count());
    }

    [Fact]
    public async Task MarkingAMessageReadLowersTheUnreadCount()
    {
        await using var server = await TestServer.Start();
        await CoreApp.Create();
        await LogIn();
        var messageApi = Resolve<IMessageApi>();

        // Marks every unread message among the first 50, which must leave none unread.
        foreach (var message in (await messageApi.FetchMessages(1, 50)).Items.Where(m => !m.HasBeenRead))
            Assert.True(await Resolve<MessagesService>().MarkAsRead(message.Id));

        Assert.False(await messageApi.HasUnreadMessages());
        Assert.All((await messageApi.FetchMessages(1, 50)).Items, m => Assert.True(m.HasBeenRead));
    }

    [Fact]
    public async Task AnOrderLowersTheBalanceAndOneBeyondItIsRefused()
    {
        await using var server = await TestServer.Start();
        await CoreApp.Create();
        await LogIn();
        var pointsHelper = Resolve<PointsHelper>();
        await pointsHelper.FetchPoints(true);
        var balance = pointsHelper.Points!.Value;
        var products = await Resolve<PointsService>().FetchProducts(null, null);
        // Only products with PointsCanBeSelected false are used. The cheapest of them is ordered,
        // and the balance must drop by exactly its cost.
        var affordable = products.Where(p => !p.PointsCanBeSelected).OrderBy(p => p.CostInPoints).First();
        var tooDear = products.Where(p => !p.PointsCanBeSelected).OrderByDescending(p => p.CostInPoints).First();

        Assert.True(await Resolve<PointsService>().PlaceOrder(affordable.ProductId, null));
        Assert.Equal(balance - affordable.CostInPoints, pointsHelper.Points);
        // The dearest product must cost more than what remains. Its order is refused and leaves
        // the balance unchanged.
        Assert.True(tooDear.CostInPoints > pointsHelper.Points);
        Assert.False(await Resolve<PointsService>().PlaceOrder(tooDear.ProductId, null));
        Assert.Equal(balance - affordable.CostInPoints, pointsHelper.Points);
    }
}
