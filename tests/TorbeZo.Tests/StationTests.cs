/*
 * Drives the stations tab through PhoneApp: the map, the list, search, filter, card details,
 * directions, favourites, check-in and outage reports. StartAtStations grants the permission pages
 * on both paths so location can be used, then opens the map. Tests set a position with
 * Geolocation.SetLocation and watch the nearest-station card, the map markers and the list counts.
 * Without a filter, the map shows 28 markers.
 */
using Microsoft.Maui.Devices.Sensors;
using Phone;
using Xunit;

namespace TorbeZo.Tests;

/// <summary>
/// J10-J19: the map, the list, search, filter, details, directions, favourites, check-in and
/// outage reports.
/// </summary>
public class StationTests
{
    /// <summary>
    /// Logged out, the permission pages are answered with allow here, because StartLoggedIn only
    /// answers them when logged in.
    /// </summary>
    private static async Task<TestServer> StartAtStations(bool loggedIn = false)
    {
        var server = loggedIn ? await PhoneApp.StartLoggedIn(allowPermissions: true) : await PhoneApp.Start();
        if (!loggedIn)
        {
            PhoneApp.Tap("Continue without an account");
            PhoneApp.WaitForScreen("MainActivity");
            PhoneApp.AnswerPermissions(true);
        }
        PhoneApp.OpenStations();
        return server;
    }

    /// <summary>
    /// Counts rendered marker lines, one per station on the map.
    /// </summary>
    private static int Markers() => Device.ScreenLines().Count(l => l.Text.Contains("(marker "));

    /// <summary>
    /// The nearest station's card: its name and its heart.
    /// </summary>
    private static string NearestStation() => string.Join(" ", Device.ScreenLines().SkipWhile(l => !l.Text.Contains("Nearest station")).Skip(1).Take(2).Select(l => l.Text.Trim()));

    [Fact]
    public async Task TheMapShowsEveryStationAndTheNearestOneWithItsDetailsOnceLocated()
    {
        await using var server = await StartAtStations();
        Assert.True(Device.WaitFor(() => Markers() == 28, TimeSpan.FromSeconds(10)), PhoneApp.Text);

        Geolocation.SetLocation(new Location(52.09, 5.12));

        // Once located, the camera centres on the position at zoom 10, and the card shows the
        // nearest station with its hours and cards.
        PhoneApp.WaitForScreen("MainActivity", "(map camera 52.09,5.12 zoom 10)", "Nearest station", "TorbeZo Utrecht Lage Weide", "Opening hours", "Accepted cards");
    }

    [Fact]
    public async Task TheListPagesOnScrollAndNarrowsToTheSearchedText()
    {
        await using var server = await StartAtStations();
        PhoneApp.Tap("[tab] List");
        // The list loads 15 items first. Scrolling loads the rest, 28 in all, and typing "Utrecht"
        // narrows it to one.
        PhoneApp.WaitFor("[list 15 items]");

        Device.Scroll(Device.Find("[list 15 items]"));
        PhoneApp.WaitFor("[list 28 items]");
        PhoneApp.Type("Search station", "Utrecht");

        PhoneApp.WaitFor("[list 1 items]");
        PhoneApp.WaitFor("TorbeZo Utrecht Lage Weide");
    }

    [Fact]
    public async Task TheMapSearchMovesTheCameraToTheChosenStation()
    {
        await using var server = await StartAtStations();

        PhoneApp.Tap("Search a station");
        PhoneApp.WaitForScreen("SelectActivity");
        PhoneApp.Type("Search", "Venlo");
        PhoneApp.Tap("TorbeZo Venlo Trade Port");

        // Picking a search result moves the camera to that station at zoom 13.
        PhoneApp.WaitForScreen("MainActivity", "(map camera 51.3955,6.1386 zoom 13)");
    }

    [Fact]
    public async Task TheFilterNarrowsTheMapAndClearingItBringsEveryStationBack()
    {
        await using var server = await StartAtStations();
        Geolocation.SetLocation(new Location(52.09, 5.12));
        Assert.True(Device.WaitFor(() => Markers() == 28 && NearestStation().StartsWith("TorbeZo Utrecht"), TimeSpan.FromSeconds(10)), PhoneApp.Text);

        PhoneApp.Tap("(image iconfilter)");
        PhoneApp.WaitForScreen("FilterActivity", "Luxembourg");
        PhoneApp.Tap("Luxembourg");
        PhoneApp.Tap("Close");
        Assert.True(Device.WaitFor(() => Markers() is > 0 and < 28, TimeSpan.FromSeconds(10)), PhoneApp.Text);
        // With the location unchanged, the Luxembourg filter leaves some but not all markers, and
        // the nearest card moves to a station in that set.
        Assert.True(Device.WaitFor(() => NearestStation().StartsWith("TorbeZo Bettembourg Eurohub"), TimeSpan.FromSeconds(10)), PhoneApp.Text);

        PhoneApp.Tap("(image iconfilter)");
        PhoneApp.Tap("Fuel type");
        PhoneApp.Tap("LNG");
        PhoneApp.WaitForScreen("FilterActivity", "LNG");
        // Clear filter drops both the country and the fuel choice, bringing back all 28 markers.
        PhoneApp.Tap("Clear filter");
        PhoneApp.Tap("Close");
        Assert.True(Device.WaitFor(() => Markers() == 28, TimeSpan.FromSeconds(10)), PhoneApp.Text);
    }

    [Fact]
    public async Task ACardOpensToItsDetailsAndItsDirectionsOpenTheMapsApp()
    {
        await using var server = await StartAtStations();
        PhoneApp.Tap("[tab] List");

        // The first chevron below the search field expands the list's first card, which the
        // following steps show to be Almere Stichtsekant.
        PhoneApp.TapAfter("Search station", "(image iconchevrondown)");
        PhoneApp.WaitFor("Accessible for trucks");
        PhoneApp.WaitFor("Monday 06:00 - 22:00");
        PhoneApp.TapAfter("TorbeZo Almere Stichtsekant", "(image iconnavigate)");

        // Directions are handed to the phone as a geo: URI that starts with the station's
        // coordinates, and this is recorded in Device.Opened.
        Assert.True(Device.WaitFor(() => Device.Opened.Any(o => o.StartsWith("geo:52.3345,5.267")), TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public async Task AFavouriteAddedOnACardShowsInTheFavouritesTabAndGoesWhenRemoved()
    {
        await using var server = await StartAtStations(loggedIn: true);
        Geolocation.SetLocation(new Location(52.33, 5.26));
        // The position makes Almere Stichtsekant the nearest station, with its heart unselected.
        Assert.True(Device.WaitFor(() => NearestStation() == "TorbeZo Almere Stichtsekant (image iconfavorite)", TimeSpan.FromSeconds(10)), PhoneApp.Text);
        PhoneApp.Tap("[tab] List");
        PhoneApp.TapAfter("TorbeZo Almere Stichtsekant", "(image iconfavorite)");
        PhoneApp.WaitFor("(image iconfavoriteselected)");
        PhoneApp.Tap("[tab] Map");
        // The favourite shows as selected on both the list card and the map card.
        Assert.True(Device.WaitFor(() => NearestStation() == "TorbeZo Almere Stichtsekant (image iconfavoriteselected)", TimeSpan.FromSeconds(10)), PhoneApp.Text);

        PhoneApp.Tap("icontab2");
        // The favourites tab, icontab2, lists 3 stations including this one. Removing the
        // favourite leaves 2.
        PhoneApp.WaitForScreen("MainActivity", "TorbeZo Almere Stichtsekant", "[list 3 items]");
        PhoneApp.TapAfter("TorbeZo Almere Stichtsekant", "(image iconfavoriteselected)");

        PhoneApp.WaitFor("[list 2 items]");
        Assert.DoesNotContain("TorbeZo Almere Stichtsekant", PhoneApp.Text);
    }

    [Fact]
    public async Task CheckingInTwiceAtOneStationIsRefusedTheSecondTime()
    {
        await using var server = await StartAtStations(loggedIn: true);
        Geolocation.SetLocation(new Location(52.09, 5.12));
        PhoneApp.TapButton("Check in");
        PhoneApp.WaitFor("Checked in");
        PhoneApp.TapButton("Cancel");

        PhoneApp.TapButton("Check in");

        // A second check-in at the same station is refused with its own message.
        PhoneApp.WaitFor("Already checked in");
    }

    [Fact]
    public async Task AnOutageReportNeedsAStationAndAKindAndIsSentWithItsPhotos()
    {
        await using var server = await StartAtStations(loggedIn: true);
        // A temporary file with a few bytes is picked as the photo. The test never inspects its
        // content.
        var photo = Path.GetTempFileName();
        await File.WriteAllBytesAsync(photo, [0x89, 0x50, 0x4E, 0x47]);
        PhoneApp.Tap("[tab] List");
        PhoneApp.TapAfter("Search station", "(image iconchevrondown)");
        PhoneApp.Tap("Report an outage");

        PhoneApp.WaitForScreen("ReportActivity", "TorbeZo Almere Stichtsekant");
        // Send report stays off until a kind is chosen. The station comes from the card that
        // opened the report.
        Assert.False(PhoneApp.IsEnabled("Send report"));
        PhoneApp.Tap("Kind of outage");
        PhoneApp.Tap("Pump");
        PhoneApp.WaitForScreen("ReportActivity", "Pump");
        PhoneApp.TapAfter("Photos", "(image iconadd)");
        // IsPickPending confirms that the app has asked for a file before Device.Pick answers.
        Assert.True(Device.WaitFor(() => Device.IsPickPending, TimeSpan.FromSeconds(5)));
        Device.Pick(photo, photo);
        PhoneApp.Tap("Contact me");
        PhoneApp.TapButton("Send report");

        PhoneApp.WaitFor("We have received your report.");
        PhoneApp.TapButton("Cancel");
        // Closing the confirmation returns to the main screen.
        PhoneApp.WaitForScreen("MainActivity");
    }
}
