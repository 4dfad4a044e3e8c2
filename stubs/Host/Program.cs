// Stand-in for the phone's screen and fingers: starts the app as Android does (the Application
// class, then the launcher activity), prints the top screen after each command and reads the next
// one from standard input. Arguments are a command run before the start, e.g. "network off".
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Networking;
using Phone;

Console.WriteLine("Commands: tap N | type N TEXT | back | scroll N | location LAT LON | network on|off | pick PATH... | show | quit");
if (args.Length > 0)
    Run(args);
Device.Launch(typeof(TorbeZo.Android.MainApplication).Assembly);
foreach (var screenLine in Device.Screen())
    Console.WriteLine(screenLine);
Show();

while (Console.ReadLine() is { } line)
{
    var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        continue;
    if (words[0] == "quit")
        return;
    if (Run(words))
        Show();
    else
        Console.WriteLine("? " + line);
}

static bool Run(string[] words)
{
    var number = words.Length > 1 && int.TryParse(words[1], out var n) ? n : -1;
    switch (words[0])
    {
        case "tap":
            Device.Tap(number);
            return true;
        case "type":
            Device.Type(number, string.Join(' ', words.Skip(2)));
            return true;
        case "back":
            Device.Back();
            return true;
        case "scroll":
            Device.Scroll(number);
            return true;
        case "location" when words.Length == 3:
            Geolocation.SetLocation(new Location(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture),
                double.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture)));
            return true;
        case "network" when words.Length == 2:
            Connectivity.SetNetworkAccess(words[1] == "on" ? NetworkAccess.Internet : NetworkAccess.None);
            return true;
        case "pick":
            Device.Pick(words.Skip(1).ToArray());
            return true;
        case "show":
            return true;
        default:
            return false;
    }
}

// Prints the screen once it has settled: the app may still be waiting on the server when the
// phone's UI thread is idle.
static void Show()
{
    Device.WaitIdle();
    var screen = Device.Screen();
    var until = DateTime.UtcNow.AddSeconds(10);
    for (var unchanged = 0; unchanged < 3 && DateTime.UtcNow < until; Thread.Sleep(200))
    {
        var next = Device.Screen();
        unchanged = next.SequenceEqual(screen) ? unchanged + 1 : 0;
        screen = next;
    }
    foreach (var screenLine in screen)
        Console.WriteLine(screenLine);
}

