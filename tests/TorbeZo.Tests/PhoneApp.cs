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

    /// <summary>
    /// Logs in with the seed user and waits for the main screen; the permission pages that
    /// follow are answered when asked to.
    /// </summary>
    public static async Task<TestServer> StartLoggedIn(bool allowPermissions = false)
    {
        var server = await Start();
        Tap("Log in");
        Type("E-mail address", ServerTests.Email);
        Type("Password", ServerTests.Password);
        TapButton("Log in");
        WaitForScreen("MainActivity", "Hi Demo");
        AnswerPermissions(allowPermissions);
        return server;
    }

    /// <summary>
    /// Answers the permission pages the main screen shows at first.
    /// </summary>
    public static void AnswerPermissions(bool allow)
    {
        foreach (var button in allow ? new[] { "Allow location", "Allow notifications" } : ["Skip", "Close"])
            TapButton(button);
        Assert.True(Device.WaitFor(() => !Text.Contains("== dialog"), Timeout), Text);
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

    /// <summary>
    /// Taps the last tappable line that reads exactly this text, such as a footer button.
    /// </summary>
    public static void TapButton(string text)
    {
        ScreenLine line = null;
        Device.WaitFor(() => (line = Device.ScreenLines().LastOrDefault(l => l.Tappable && l.Text.Trim() == text)) != null, Timeout);
        Assert.True(line != null && Device.Tap(line.Number), $"No button \"{text}\"; the phone shows:\n{Text}");
    }

    public static bool IsEnabled(string text) => Device.ScreenLines().Last(l => l.Text.Trim().StartsWith(text)) is { Tappable: true } line && !line.Text.EndsWith("(disabled)");

    /// <summary>
    /// Types into the input that shows this hint.
    /// </summary>
    public static void Type(string hint, string text)
    {
        WaitFor($"[input] {hint}");
        Assert.True(Device.Type(Device.Find($"[input] {hint}"), text), Text);
    }

    /// <summary>
    /// Taps the first line showing target after the first line showing anchor.
    /// </summary>
    public static void TapAfter(string anchor, string target)
    {
        WaitFor(anchor);
        var lines = Device.ScreenLines();
        var from = lines.First(l => l.Text.Contains(anchor)).Number;
        var line = lines.FirstOrDefault(l => l.Number > from && l.Text.Contains(target));
        Assert.True(line != null && Device.Tap(line.Number), $"No \"{target}\" after \"{anchor}\"; the phone shows:\n{Text}");
    }

    public static void OpenStations()
    {
        Tap("icontab1");
        WaitForScreen("MainActivity", "[tab, selected] Map");
    }

    public static T Resolve<T>() where T : class => MvvmCross.Mvx.IoCProvider.Resolve<T>();

    public static void WaitFor(string text) =>
        Assert.True(Device.WaitFor(() => Device.Find(text) > 0, Timeout), $"Expected \"{text}\"; the phone shows:\n{Text}");
}
