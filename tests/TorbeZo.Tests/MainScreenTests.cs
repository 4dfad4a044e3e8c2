/*
 * Drives the app's main screen through the PhoneApp helpers. Each test starts a fresh app and
 * server, then either logs in or continues without an account, and then taps, types and waits on
 * the rendered screen lines. Tabs are told apart by their icon names ("icontabN"): icontab0 is
 * home, icontab1 opens the map and icontab5 holds the account list with Log out. Some tests
 * resolve services from the app's container to check state the screen doesn't show: view-model
 * fields, stored preferences and the token holder. Each test disposes its server with await using,
 * so the next test starts clean.
 */
using Freed.Core.RestApi.BL.Exceptions;
using Freed.Core.Services;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Storage;
using Phone;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.Services.Contracts;
using Xunit;

namespace TorbeZo.Tests;

/// <summary>
/// J02 and the tabs, J07 permissions, J09 home, J23 points, J29 log out, J32 more.
/// </summary>
public class MainScreenTests
{
    /// <summary>
    /// Collects the text of every screen line that starts with "[tab", in screen order.
    /// </summary>
    private static string[] Tabs() => Device.ScreenLines().Where(l => l.Text.StartsWith("[tab")).Select(l => l.Text).ToArray();

    [Fact]
    public async Task LoggedInTheHomeTabComesFirstAndIsSelected()
    {
        await using var server = await PhoneApp.StartLoggedIn();

        var tabs = Tabs();

        // The first tab must be home, drawn selected with the selected variant of its icon.
        Assert.Equal("[tab, selected] (image icontab0selected)", tabs[0]);
        // Parses the digit after "icontab" on each tab line, so "(image icontab3)" gives 3. The
        // result must equal its own sorted order, which means the tabs appear in ascending number.
        var order = tabs.Select(t => int.Parse(System.Text.RegularExpressions.Regex.Match(t, @"icontab(\d)").Groups[1].Value)).ToArray();
        Assert.Equal(order.Order(), order);
    }

    [Fact]
    public async Task LoggedOutTheHomeTabIsLeftOutAndAccountTabsAskToLogIn()
    {
        await using var server = await PhoneApp.Start();
        PhoneApp.Tap("Continue without an account");
        // Waiting for a "[tab" line guarantees that Tabs() below reads a rendered bar and not an
        // empty screen.
        PhoneApp.WaitForScreen("MainActivity", "[tab");

        Assert.DoesNotContain(Tabs(), t => t.Contains("icontab0"));
        // Logged out, tab 4 offers a Log in button instead of its content, and that button leads
        // to LoginActivity.
        PhoneApp.Tap("icontab4");
        PhoneApp.TapButton("Log in");
        PhoneApp.WaitForScreen("LoginActivity");
    }

    [Fact]
    public async Task HomeGreetsShowsPointsMessagesAndTheNearestStationOnceLocated()
    {
        await using var server = await PhoneApp.StartLoggedIn(allowPermissions: true);
        PhoneApp.WaitForScreen("MainActivity", "Hi Demo", "250", "Latest messages");
        // PhoneApp.Start clears the location, so the nearest-station block is absent until one is
        // set. Device.Find returns -1 for text that isn't shown.
        Assert.Equal(-1, Device.Find("Nearest station"));

        // Setting a location triggers the lookup. The nearest station for this point is expected
        // to be Lage Weide.
        Geolocation.SetLocation(new Location(52.09, 5.12));

        PhoneApp.WaitForScreen("MainActivity", "Nearest station", "TorbeZo Utrecht Lage Weide");
    }

    [Fact]
    public async Task TappingTheNearestStationOpensItOnTheStationsMapWithItsSheetOpen()
    {
        await using var server = await PhoneApp.StartLoggedIn(allowPermissions: true);
        Geolocation.SetLocation(new Location(52.09, 5.12));

        PhoneApp.Tap("TorbeZo Utrecht Lage Weide");

        PhoneApp.WaitForScreen("MainActivity", "[tab, selected] (image icontab1selected)", "[tab, selected] Map", "TorbeZo Utrecht Lage Weide");
        // The map view model is read from the navigation service to check what the lines can't
        // show: loading has finished, the selected station is the nearest one, and the sheet is
        // open because Collapsed is false.
        var map = PhoneApp.Resolve<IFreedNavigationService>().GetViewModel<Core.ViewModels.Locations.MapViewModel>();
        Assert.True(Device.WaitFor(() => !map.IsLoading, TimeSpan.FromSeconds(20)));
        Assert.Equal("TorbeZo Utrecht Lage Weide", map.ClosesLocation.LocationResponse.Title);
        Assert.False(map.Collapsed);
    }

    [Fact]
    public async Task PermissionPagesAskOnceAndTheAnswersAreRemembered()
    {
        await using var server = await PhoneApp.StartLoggedIn(allowPermissions: true);
        // With allowPermissions, both grants are printed to Device.Printed.
        Assert.Contains(Device.Printed, p => p.Contains("ACCESS_FINE_LOCATION: granted"));
        Assert.Contains(Device.Printed, p => p.Contains("POST_NOTIFICATIONS: granted"));
        var preferences = PhoneApp.Resolve<IPreferences>();

        // Each flag defaults to false when absent, so a true value proves the app stored the
        // answer under the shared preferences name.
        Assert.True(preferences.Get("RequestLocationPermissionsKey", false, "PreferencesSharedName"));
        Assert.True(preferences.Get("RequestNotificationsPermissionsKey", false, "PreferencesSharedName"));
    }

    [Fact]
    public async Task CheckingInRaisesThePointsInTheNavigationBars()
    {
        await using var server = await PhoneApp.StartLoggedIn(allowPermissions: true);
        Geolocation.SetLocation(new Location(52.09, 5.12));
        // A check-in at the located station adds points: the balance of 250 seen on home becomes
        // 260. The account tab must show the same 260.
        PhoneApp.TapButton("Check in");
        PhoneApp.WaitFor("Checked in");
        PhoneApp.TapButton("Cancel");

        PhoneApp.WaitForScreen("MainActivity", "260");
        PhoneApp.Tap("icontab5");
        PhoneApp.WaitForScreen("MainActivity", "Log out", "260");
    }

    [Fact]
    public async Task MoreListsTheAccountScreensAndOpensThem()
    {
        await using var server = await PhoneApp.StartLoggedIn();
        PhoneApp.Tap("icontab5");
        PhoneApp.WaitForScreen("MainActivity", "Statistics", "App version", "Log out");

        PhoneApp.Tap("Statistics");

        PhoneApp.WaitForScreen("StatisticsActivity");
    }

    [Fact]
    public async Task LoggingOutRevokesTheTokenAndReturnsToTheLoggedOutTabs()
    {
        await using var server = await PhoneApp.StartLoggedIn();
        // The refresh token is read before logging out so it can be replayed afterwards.
        var refreshToken = PhoneApp.Resolve<IPreferences>().Get<string>("RefreshToken", null);
        PhoneApp.Tap("icontab5");

        PhoneApp.Tap("Log out");

        // Tabs without icontab0 mark the logged-out layout. The Length check keeps an empty screen
        // during the transition from passing.
        Assert.True(Device.WaitFor(() => !Tabs().Any(t => t.Contains("icontab0")) && Tabs().Length > 0, TimeSpan.FromSeconds(20)), PhoneApp.Text);
        Assert.False(PhoneApp.Resolve<ITokenHolder>().IsLoggedIn);
        // Replaying the old refresh token with the same device id must throw a RestException with
        // status 401, which proves the server revoked the token.
        var refresh = Assert.IsType<RestException>(await Record.ExceptionAsync(() => PhoneApp.Resolve<IAuthApi>().RefreshToken(
            new() { RefreshToken = refreshToken, Device = PhoneApp.Resolve<ITokenHolder>().DeviceId })));
        Assert.Equal(System.Net.HttpStatusCode.Unauthorized, refresh.StatusCode);
    }
}
