// Stand-in for the Android part of Microsoft.Maui.ApplicationModel (Microsoft.Maui.Essentials): Platform's
// application context and current activity come from the phone. (MainThread, Browser and the rest of MAUI's
// stand-ins live in stubs/Core/Maui; point MainThread.Dispatcher at Phone.Device.Dispatcher.)
namespace Microsoft.Maui.ApplicationModel;

public static class Platform
{
    public static Android.Content.Context AppContext => Android.App.Application.Context;
    public static Android.App.Activity? CurrentActivity => Phone.Device.Top;
    public static void Init(Android.App.Application application) { }
}
