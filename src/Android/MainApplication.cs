using Android.App;
using Android.Runtime;

namespace TorbeZo.Android;

/// <summary>
/// The application Android creates first.
/// </summary>
[Application]
public class MainApplication(IntPtr javaReference, JniHandleOwnership transfer) : BaseApplication(javaReference, transfer);
