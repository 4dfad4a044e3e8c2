/*
 * Drives the shop tab, icontab3: category tabs, sorting, a product's detail screen and ordering
 * with points. StartAtShop reaches the shop logged in or not, and OpenProduct waits for the detail
 * screen's order button before the test acts. Point totals are checked both on screen and through
 * PointsHelper.
 */
using Phone;
using TorbeZo.Core.BL.Helpers;
using Xunit;

namespace TorbeZo.Tests;

/// <summary>
/// J20 browse the shop, J21 a product's details, J22 order with points.
/// </summary>
public class ShopTests
{
    private static async Task<TestServer> StartAtShop(bool loggedIn = true)
    {
        var server = loggedIn ? await PhoneApp.StartLoggedIn() : await PhoneApp.Start();
        // Continuing without an account skips StartLoggedIn, so the permission pages are dismissed
        // here.
        if (!loggedIn)
        {
            PhoneApp.Tap("Continue without an account");
            PhoneApp.WaitForScreen("MainActivity");
            PhoneApp.AnswerPermissions(false);
        }
        PhoneApp.Tap("icontab3");
        PhoneApp.WaitForScreen("MainActivity", "Merchandise", "TorbeZo cap");
        return server;
    }

    private static void OpenProduct(string title)
    {
        PhoneApp.Tap(title);
        PhoneApp.WaitForScreen("DetailActivity", "Order with points");
    }

    [Fact]
    public async Task TheShopShowsCategoryTabsAndSortsProductsByTheChosenOption()
    {
        await using var server = await StartAtShop();
        Assert.Contains("[tab, selected] All", PhoneApp.Text);
        Assert.Contains("[tab] Vouchers", PhoneApp.Text);
        Assert.Contains("150 points", PhoneApp.Text);

        PhoneApp.TapButton("Sort");
        PhoneApp.Tap("Points: high to low");

        // High to low must put Cooler box above Safety vest. The pattern requires Cooler box to be
        // shown and its line index to be the smaller of the two.
        Assert.True(Device.WaitFor(() => Device.Find("Cooler box") is > 0 and var first && first < Device.Find("Safety vest"), TimeSpan.FromSeconds(10)), PhoneApp.Text);
        PhoneApp.Tap("[tab] Vouchers");
        PhoneApp.WaitFor("Fuel voucher");
        // The Vouchers tab hides merchandise such as the cap.
        Assert.DoesNotContain("TorbeZo cap", PhoneApp.Text);
    }

    [Fact]
    public async Task AProductShowsItsDetailsAndItsDescriptionExpands()
    {
        await using var server = await StartAtShop();

        OpenProduct("Phone holder");

        Assert.Contains("Rotates 360°", PhoneApp.Text);
        // The short text shows at once, while the full description stays hidden until Description
        // is tapped.
        Assert.DoesNotContain("Sturdy holder", PhoneApp.Text);
        PhoneApp.Tap("Description");
        PhoneApp.WaitFor("Sturdy holder for dashboard or windscreen.");
    }

    [Fact]
    public async Task AnOrderLowersTheBalanceAndIsRefusedBelowTheMinimumOrBeyondTheBalance()
    {
        await using var server = await StartAtShop();
        OpenProduct("Fuel voucher");
        PhoneApp.WaitForScreen("DetailActivity", "250");

        // The voucher's amount input has an empty hint, and the balance is 250. An amount of 400
        // leaves the order button off. An amount of 600 is allowed, but the server refuses it as
        // beyond the balance.
        PhoneApp.Type("", "400");
        Assert.False(PhoneApp.IsEnabled("Order with points"));
        PhoneApp.Type("", "600");
        PhoneApp.TapButton("Order with points");
        PhoneApp.WaitFor("Not enough points");
        PhoneApp.TapButton("Cancel");
        Device.Back();
        PhoneApp.Tap("[tab] Merchandise");
        OpenProduct("Safety vest");
        PhoneApp.TapButton("Order with points");

        PhoneApp.WaitFor("Your order is placed");
        // The vest leaves 150 of the 250, so it costs 100. Both the screen and PointsHelper must
        // show 150.
        PhoneApp.WaitForScreen("DetailActivity", "150");
        Assert.Equal(150, PhoneApp.Resolve<PointsHelper>().Points);
    }

    [Fact]
    public async Task ALoggedOutOrderAsksToLogIn()
    {
        await using var server = await StartAtShop(loggedIn: false);
        OpenProduct("Safety vest");

        PhoneApp.TapButton("Order with points");

        // A logged-out order leads to the login screen instead of placing anything.
        PhoneApp.WaitForScreen("LoginActivity");
    }
}
