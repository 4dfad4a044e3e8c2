/*
 * Covers app start: the splash screen followed by the intro, continuing without an account, and
 * the no-internet screen. Network access is switched through the Connectivity setter. While
 * offline, the app must show ErrorActivity, and it returns to the intro once access comes back.
 */
using Microsoft.Maui.Networking;
using Phone;
using Xunit;

namespace TorbeZo.Tests;

/// <summary>
/// J01 opening the app, J02 going on without an account, J35 the no-internet screen.
/// </summary>
public class StartTests
{
    [Fact]
    public async Task FirstStartShowsTheSplashThenTheIntroWithItsButtons()
    {
        await using var server = await PhoneApp.Start();

        // This is read straight after launch, before any wait, so the splash must be the first
        // activity on top.
        Assert.Equal("SplashActivity", Device.Top?.GetType().Name);
        PhoneApp.WaitForScreen("IntroActivity", "Log in", "Register", "Continue without an account");
    }

    [Fact]
    public async Task WithoutAnAccountOpensTheMainScreen()
    {
        await using var server = await PhoneApp.Start();

        PhoneApp.Tap("Continue without an account");

        PhoneApp.WaitForScreen("MainActivity");
    }

    [Fact]
    public async Task OfflineStartWaitsOnTheNoInternetScreenUntilTheNetworkReturns()
    {
        await using var server = await PhoneApp.Start(online: false);
        PhoneApp.WaitForScreen("ErrorActivity", "No internet connection");

        Connectivity.SetNetworkAccess(NetworkAccess.Internet);

        PhoneApp.WaitForScreen("IntroActivity", "Log in");
    }

    [Fact]
    public async Task LosingTheNetworkCoversTheScreenUntilItReturns()
    {
        await using var server = await PhoneApp.Start();
        PhoneApp.WaitForScreen("IntroActivity", "Log in");

        Connectivity.SetNetworkAccess(NetworkAccess.None);
        PhoneApp.WaitForScreen("ErrorActivity", "No internet connection");
        Connectivity.SetNetworkAccess(NetworkAccess.Internet);

        PhoneApp.WaitForScreen("IntroActivity", "Log in");
    }
}
