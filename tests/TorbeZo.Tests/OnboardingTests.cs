/*
 * Walks the onboarding screens: logging in, the validation of the login fields, the
 * forgot-password link, the three-step registration, the wizard's back arrow and the hidden
 * environment switch. Each test starts a fresh app and server through PhoneApp. It asserts on
 * activity names and rendered lines, and resolves the token holder to confirm whether a session
 * exists. The seed credentials come from ServerTests.
 */
using Microsoft.Maui.Storage;
using Phone;
using TorbeZo.Core.Services.Contracts;
using TorbeZo.Core.ViewModels.Onboarding;
using Xunit;

namespace TorbeZo.Tests;

/// <summary>
/// J03 log in, J04 forgot password, J05 register, J06 the wizard, J34 the environment switch.
/// </summary>
public class OnboardingTests
{
    /// <summary>
    /// Starts the app, taps Log in on the intro and waits for the e-mail input so the caller can
    /// type straight away. The caller owns the returned server and must dispose it.
    /// </summary>
    private static async Task<TestServer> StartAtLogin()
    {
        var server = await PhoneApp.Start();
        PhoneApp.Tap("Log in");
        PhoneApp.WaitForScreen("LoginActivity", "[input] E-mail address:");
        return server;
    }

    [Fact]
    public async Task LoggingInWithTheSeedUserOpensTheMainScreenLoggedIn()
    {
        await using var server = await StartAtLogin();

        PhoneApp.Type("E-mail address", ServerTests.Email);
        PhoneApp.Type("Password", ServerTests.Password);
        PhoneApp.TapButton("Log in");

        PhoneApp.WaitForScreen("MainActivity");
        Assert.True(PhoneApp.Resolve<ITokenHolder>().IsLoggedIn);
    }

    [Fact]
    public async Task LogInStaysOffUntilBothFieldsAreValidAndAWrongPasswordIsExplained()
    {
        await using var server = await StartAtLogin();
        // Log in stays disabled until both fields are valid. A password alone leaves it off, and
        // so does a valid e-mail with the three-character "abc". The same e-mail with a
        // four-character password turns it on.
        Assert.False(PhoneApp.IsEnabled("Log in"));

        PhoneApp.Type("Password", "abcd");
        Assert.False(PhoneApp.IsEnabled("Log in"));
        PhoneApp.Type("E-mail address", ServerTests.Email);
        PhoneApp.Type("Password", "abc");
        Assert.False(PhoneApp.IsEnabled("Log in"));
        PhoneApp.Type("Password", "abcd");
        Assert.True(PhoneApp.IsEnabled("Log in"));
        PhoneApp.TapButton("Log in");

        // A wrong password leaves the user on LoginActivity with an explanation and no session.
        PhoneApp.WaitFor("The e-mail address or password is incorrect.");
        Assert.Equal("LoginActivity", Device.Top!.GetType().Name);
        Assert.False(PhoneApp.Resolve<ITokenHolder>().IsLoggedIn);
    }

    [Fact]
    public async Task ForgotPasswordOpensTheServersPage()
    {
        await using var server = await StartAtLogin();

        PhoneApp.Tap("Forgot password?");

        // The link is not an app screen. It is handed to the phone to open, recorded in
        // Device.Opened, and must start with the server's reset-password path.
        Assert.True(Device.WaitFor(() => Device.Opened.Any(u => u.StartsWith(server.Url + "/account/reset-password")), TimeSpan.FromSeconds(10)));
    }

    [Fact]
    public async Task RegisteringInThreeStepsCreatesTheAccountAndLogsIn()
    {
        await using var server = await PhoneApp.Start();
        PhoneApp.Tap("Register");
        PhoneApp.Type("E-mail address", "new.driver@torbezo");
        PhoneApp.Type("Password", "Secret123!");
        // Next stays off until the terms are agreed to, even with both fields filled.
        Assert.False(PhoneApp.IsEnabled("Next"));
        PhoneApp.Tap("I agree");
        PhoneApp.TapButton("Next");

        PhoneApp.WaitForScreen("VehicleInfoActivity", "Vehicle type");
        PhoneApp.Tap("Vehicle type");
        PhoneApp.Tap("Semi-trailer truck");
        PhoneApp.Tap("Fuel type");
        PhoneApp.Tap("Diesel");
        PhoneApp.TapButton("Next");

        PhoneApp.WaitForScreen("PersonalInfoActivity", "[input] First name:");
        PhoneApp.Type("First name", "Nina");
        PhoneApp.Type("Last name", "Driver");
        // The phone number is left invalid on purpose, so that a second server rejection follows
        // once the e-mail is fixed.
        PhoneApp.Type("Phone number", "not a number");
        PhoneApp.Tap("Country");
        PhoneApp.Tap("Netherlands");
        PhoneApp.WaitForScreen("PersonalInfoActivity", "Netherlands");
        PhoneApp.TapButton("Register");

        // An error on an earlier step brings the user back to that step.
        PhoneApp.WaitForScreen("RegisterFlowActivity", "Enter a valid e-mail address.");
        PhoneApp.Type("E-mail address", "new.driver@torbezo.test");
        PhoneApp.TapButton("Next");
        // Going forward again shows that the vehicle and country choices were kept across the
        // return to the first step.
        PhoneApp.WaitForScreen("VehicleInfoActivity", "Diesel");
        PhoneApp.TapButton("Next");
        PhoneApp.WaitForScreen("PersonalInfoActivity", "Netherlands");
        PhoneApp.TapButton("Register");

        // The server's error shows under the field until the field is edited.
        PhoneApp.WaitFor("Enter a valid phone number.");
        PhoneApp.Type("Phone number", "+31612345678");
        // Editing the field must clear the server's error. Find below zero means the text has
        // gone.
        Assert.True(Device.WaitFor(() => Device.Find("Enter a valid phone number.") < 0, TimeSpan.FromSeconds(5)), PhoneApp.Text);
        PhoneApp.TapButton("Register");

        PhoneApp.WaitForScreen("MainActivity");
        Assert.True(PhoneApp.Resolve<ITokenHolder>().IsLoggedIn);
    }

    [Fact]
    public async Task TheWizardShowsItsBackArrowOnlyWhenOpenedWithOne()
    {
        await using var server = await PhoneApp.Start();
        PhoneApp.WaitForScreen("IntroActivity");
        var navigation = PhoneApp.Resolve<Freed.Core.Services.IFreedNavigationService>();

        // The bool passed to the wizard decides whether it shows a back arrow. With true, iconback
        // appears and Device.Back returns to the intro.
        await navigation.Navigate<WizardViewModel, bool>(true);
        PhoneApp.WaitForScreen("WizardActivity", "(image iconback)");
        Device.Back();
        PhoneApp.WaitForScreen("IntroActivity");
        await navigation.Navigate<WizardViewModel, bool>(false);

        PhoneApp.WaitForScreen("WizardActivity");
        Assert.Equal(-1, Device.Find("(image iconback)"));
    }

    [Fact]
    public async Task TenQuickTapsOnTheLogoSwitchTheEnvironmentAndRestart()
    {
        await using var server = await PhoneApp.Start();
        PhoneApp.WaitForScreen("IntroActivity");

        // Nine quick taps on the logo must open nothing; the tenth opens the environment dialog.
        for (var i = 0; i < 9; i++)
            Device.TapText("(image intrologo)");
        Assert.DoesNotContain("== dialog", PhoneApp.Text);
        Device.TapText("(image intrologo)");
        PhoneApp.TapButton("Test");

        // Choosing Test stores the environment's int value under "Environment" in the
        // EnvironmentService preferences. The app then restarts at the intro with a single
        // activity on the stack.
        Assert.True(Device.WaitFor(() => PhoneApp.Resolve<IPreferences>().Get("Environment", 0, "EnvironmentService") == (int)Core.Common.Environment.Test, TimeSpan.FromSeconds(5)));
        PhoneApp.WaitForScreen("IntroActivity", "Log in");
        Assert.Single(Device.Activities);
    }
}
