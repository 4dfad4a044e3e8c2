using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Networking;
using Phone;
using Xunit;

namespace TorbeZo.Tests;

/// <summary>
/// The app installed afresh on the stand-in phone and started as Android starts it, against its
/// own server; the same screen and tap calls the console host uses.
/// </summary>
internal static class PhoneApp
{
    private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

    public static async Task<TestServer> Start(bool online = true)
    {
        Device.Output = null;
        Device.Reset();
        Geolocation.SetLocation(null);
        Connectivity.SetNetworkAccess(online ? NetworkAccess.Internet : NetworkAccess.None);
        var server = await TestServer.Start();
        Device.Launch(typeof(Android.MainApplication).Assembly);
        return server;
    }

    public static string Text => string.Join("\n", Device.Screen());

    /// <summary>
    /// Waits until the top screen is the named activity and shows every text given.
    /// </summary>
    public static void WaitForScreen(string activity, params string[] texts)
    {
        var shown = Device.WaitFor(() => Device.Top?.GetType().Name == activity && texts.All(t => Device.Find(t) > 0), Timeout);
        Assert.True(shown, $"Expected {activity} with {string.Join(", ", texts)}; the phone shows:\n{Text}");
    }

    public static void Tap(string text)
    {
        WaitFor(text);
        Assert.True(Device.TapText(text), Text);
    }

    public static void WaitFor(string text) =>
        Assert.True(Device.WaitFor(() => Device.Find(text) > 0, Timeout), $"Expected \"{text}\"; the phone shows:\n{Text}");
}
