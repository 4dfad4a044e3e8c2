/*
 * Serves as the launcher activity for SplashViewModel. CreateUi sets a linear layout as the
 * content view, with its children centred horizontally at the bottom. The layout holds a white
 * progress loader raised 75 dp. The same layout is exposed as InsetsLayout.
 */
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Freed.Android.UI;
using Google.Android.Material.ProgressIndicator;
using TorbeZo.Android.UI.Views;
using TorbeZo.Core.UI;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Android.Screens.Common;

[Activity(
	Theme = "@style/AppTheme.BrandedLaunch",
	MainLauncher = true,
	ScreenOrientation = ScreenOrientation.Portrait,
	ConfigurationChanges = global::Android.Content.PM.ConfigChanges.ScreenSize | global::Android.Content.PM.ConfigChanges.Orientation | global::Android.Content.PM.ConfigChanges.KeyboardHidden)]
public class SplashActivity : Freed.Android.Base.Mvx.Lifecycle.BaseSplash<SplashViewModel>
{
	private LinearLayout? _layout;

	protected override global::Android.Views.View? InsetsLayout => _layout;

	protected override void CreateUi()
	{
		_layout = Freed.Android.UI.ViewBuilder.CreateView<LinearLayout>(this);
		_layout.SetGravity(global::Android.Views.GravityFlags.CenterHorizontal | global::Android.Views.GravityFlags.Bottom);
		SetContentView(_layout);

		// add loader
		var loader = LoaderView.CreateProgressLoader(this, Colors.White, true);
		_layout?.AddView(loader);
		// The negative translation lifts the loader 75 dp, converted to pixels, above the bottom
		// edge.
		loader.TranslationY = -75.DpToPx();
	}

	/// <summary>
	/// Bottom padding is 0 whatever the navigation bar and keyboard heights are.
	/// </summary>
	protected override int GetPaddingBottom(int navigationBarHeight, int keyboardHeight) => 0;
}
