using Freed.Core.Services;
using Phone;
using TorbeZo.Core.Services.Contracts;
using TorbeZo.Core.ViewModels.Account;
using Xunit;

namespace TorbeZo.Tests;

/// <summary>
/// J08 push registration, J24 points history, J25 messages, J26-J28 account details, password and
/// deletion, J30 settings, J31 statistics, J33 the debug screen.
/// </summary>
public class AccountTests
{
    private static async Task<TestServer> StartAtMore(bool allowPermissions = false)
    {
        var server = await PhoneApp.StartLoggedIn(allowPermissions);
        PhoneApp.Tap("icontab5");
        PhoneApp.WaitForScreen("MainActivity", "My account");
        return server;
    }

    private static TorbeZo.Server.User DemoUser(TestServer server) => server.Store.Users.Single(u => u.Email == ServerTests.Email);

    [Fact]
    public async Task AllowingNotificationsRegistersThePushTokenAndLoggingOutRemovesIt()
    {
        await using var server = await StartAtMore(allowPermissions: true);
        Assert.True(Device.WaitFor(() => server.Store.Devices.Values.Any(d => d.UserId == DemoUser(server).Id && d.Platform == "android"), TimeSpan.FromSeconds(10)));

        PhoneApp.Tap("Log out");

        Assert.True(Device.WaitFor(() => server.Store.Devices.Count == 0, TimeSpan.FromSeconds(10)));
        PhoneApp.WaitForScreen("MainActivity", "Stations");
    }

    [Fact]
    public async Task TheHistorySortsByPointsBothWays()
    {
        await using var server = await StartAtMore();
        PhoneApp.Tap("Points history");
        PhoneApp.WaitForScreen("HistoryActivity", "+");

        var points = () => Device.ScreenLines().Where(l => l.Text.Trim().StartsWith('+') || l.Text.Trim().StartsWith('-')).Select(l => int.Parse(l.Text.Trim())).ToArray();
        PhoneApp.TapButton("Points");
        PhoneApp.WaitFor("(image iconsortdesc)");
        Assert.True(Device.WaitFor(() => points() is var p && p.SequenceEqual(p.OrderDescending()), TimeSpan.FromSeconds(10)));
        var descending = points();
        PhoneApp.TapButton("Points");
        PhoneApp.WaitFor("(image iconsortasc)");
        Assert.True(Device.WaitFor(() => points() is var p && p.SequenceEqual(p.Order()), TimeSpan.FromSeconds(10)));

        Assert.Equal(descending.Order(), points());
    }

    [Fact]
    public async Task OpeningTheUnreadMessagesMarksThemReadAndClearsTheTabDot()
    {
        await using var server = await PhoneApp.StartLoggedIn();
        PhoneApp.Tap("icontab4");
        var messages = () => PhoneApp.Resolve<IFreedNavigationService>().GetViewModel<Core.ViewModels.Messages.ListViewModel>();
        Assert.True(Device.WaitFor(() => messages()?.HasUnreadMessages == true, TimeSpan.FromSeconds(10)));

        foreach (var message in messages().Items.Where(m => !m.HasBeenRead).ToArray())
            PhoneApp.Tap(message.Title!);

        Assert.True(Device.WaitFor(() => messages().HasUnreadMessages == false, TimeSpan.FromSeconds(10)));
        Assert.All(server.Store.Messages.Where(m => m.PublishDate < DateTime.UtcNow), m => Assert.Contains(m.Id, DemoUser(server).ReadMessages));
    }

    [Fact]
    public async Task AccountDetailsArePrefilledSavedAndARejectedValueShowsUnderItsField()
    {
        await using var server = await StartAtMore();
        PhoneApp.Tap("My account");
        PhoneApp.WaitForScreen("DetailActivity", "[input] First name: Demo");

        PhoneApp.Type("Phone number", "call me");
        PhoneApp.Type("First name", "Dana");
        PhoneApp.TapButton("Save");
        PhoneApp.WaitFor("Enter a valid phone number.");
        PhoneApp.Type("Phone number", "+31687654321");
        PhoneApp.TapButton("Save");

        PhoneApp.WaitFor("Your details have been saved.");
        Assert.Equal(("Dana", "+31687654321"), (DemoUser(server).FirstName, DemoUser(server).PhoneNumber));

        // A save that cannot reach the server can be tried again.
        PhoneApp.TapButton("Cancel");
        await server.DisposeAsync();
        PhoneApp.TapButton("Save");
        Assert.True(Device.WaitFor(() => PhoneApp.IsEnabled("Save"), TimeSpan.FromSeconds(10)), PhoneApp.Text);
    }

    [Fact]
    public async Task ThePasswordChangesWithTheCurrentOne()
    {
        await using var server = await StartAtMore();
        PhoneApp.Tap("My account");
        PhoneApp.WaitForScreen("DetailActivity", "[input] First name: Demo");

        PhoneApp.Type("Current password", ServerTests.Password);
        PhoneApp.Type("New password", "Changed5678!");
        PhoneApp.TapButton("Save");

        PhoneApp.WaitFor("Your details have been saved.");
        PhoneApp.TapButton("Cancel");
        Assert.True(Device.WaitFor(() => Device.ScreenLines().Count(l => l.Text.Trim() is "[input] Current password:" or "[input] New password:") == 2, TimeSpan.FromSeconds(10)), PhoneApp.Text);
        PhoneApp.Type("First name", "Dana");
        PhoneApp.TapButton("Save");

        PhoneApp.WaitFor("Your details have been saved.");
        Assert.Equal("Dana", DemoUser(server).FirstName);
        var login = await new HttpClient().PostAsync(server.Url + "/oauth/token", new StringContent(
            $$"""{"username":"{{ServerTests.Email}}","password":"Changed5678!","grant_type":"password"}""", System.Text.Encoding.UTF8, "application/json"));
        Assert.True(login.IsSuccessStatusCode);
    }

    [Fact]
    public async Task DeletingTheAccountAfterConfirmingLogsOut()
    {
        await using var server = await StartAtMore();
        PhoneApp.Tap("My account");
        PhoneApp.TapButton("Delete account");
        PhoneApp.WaitFor("Delete your account?");

        PhoneApp.TapButton("Delete account");

        Assert.True(Device.WaitFor(() => !server.Store.Users.Any(u => u.Email == ServerTests.Email), TimeSpan.FromSeconds(10)));
        PhoneApp.WaitForScreen("MainActivity", "icontab5");
        Assert.False(PhoneApp.Resolve<ITokenHolder>().IsLoggedIn);
    }

    [Fact]
    public async Task SettingsChangeTheLanguageAndOpenThePhonesSettings()
    {
        await using var server = await StartAtMore();
        PhoneApp.Tap("Settings");
        PhoneApp.WaitForScreen("SettingsActivity", "Language", "English");
        Assert.Equal(-1, Device.Find("TorbeZo.Core"));

        PhoneApp.Tap("Notifications");
        Assert.Contains(Device.Opened, o => o.Contains("APP_NOTIFICATION_SETTINGS"));
        PhoneApp.Tap("Language");
        PhoneApp.Tap("Nederlands");

        PhoneApp.WaitForScreen("MainActivity", "Laatste berichten", "Meer HVO100");
    }

    [Fact]
    public async Task StatisticsShowTheirText()
    {
        await using var server = await StartAtMore();

        PhoneApp.Tap("Statistics");

        PhoneApp.WaitForScreen("StatisticsActivity", "Statistics");
    }

    [Fact]
    public async Task TheDebugScreenShowsThePushTokenAndSendsATestPush()
    {
        await using var server = await PhoneApp.StartLoggedIn(allowPermissions: true);

        await PhoneApp.Resolve<IFreedNavigationService>().Navigate<DebugViewModel>();
        PhoneApp.WaitForScreen("DebugActivity", "push-");
        PhoneApp.TapButton("Send test push");

        PhoneApp.WaitFor("Test push sent");
        Assert.Single(server.Store.TestNotifications);
    }
}
