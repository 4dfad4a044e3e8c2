/*
 * Works out the first screen. DoStartApp runs in the background from the constructor, and again on
 * logout or Reset, and Wait returns the chosen view model type. Each run starts the CMS sync once
 * modules are loaded, then picks the intro or main screen from the seen-main flag and the login
 * state.
 */
namespace TorbeZo.Core.Services.Helpers;

internal class StartupHelper
{
	public bool HasSeenMain
	{
		get => Preferences.Get(nameof(HasSeenMain), false);
		set => Preferences.Set(nameof(HasSeenMain), value);
	}

	private Task<Type> StartupTask { get; set; }

	private IPreferences Preferences { get; }

	private ITokenHolder TokenHolder { get; }

	private IFreedApplication Application { get; }

	private CmsHelper CmsHelper { get; }
	private FirebaseService FirebaseService { get; }

	public StartupHelper(IPreferences preferences, ITokenHolder tokenHolder, IFreedApplication application, CmsHelper cmsHelper, FirebaseService firebaseService)
	{
		Preferences = preferences;
		TokenHolder = tokenHolder;
		Application = application;
		CmsHelper = cmsHelper;
		FirebaseService = firebaseService;

		StartupTask = Task.Run(DoStartApp);

		Auth.TokenHolder.OnLogoutEvent += OnLogoutEvent;
	}

	private void OnLogoutEvent(object sender, EventArgs e)
	{
		StartupTask = Task.Run(DoStartApp);
	}

	public async Task<Type> Wait()
	{
		// Awaits whichever startup run is current at call time; a later restart does not affect
		// it.
		return await StartupTask.ConfigureAwait(false);
	}

	public void Reset()
	{
		Mvx.IoCProvider.Resolve<CmsService>().OnLogout(null, new EventArgs()); // just to refresh
		Mvx.IoCProvider.Resolve<FuelingLocationService>().OnLogout(null, new EventArgs()); // just to refresh
		StartupTask = Task.Run(DoStartApp);
	}

	private async Task SyncCms()
	{
		// Wait for the modules to be loaded - otherwise the Database class is not initialized
		await Application.ModulesTask.ConfigureAwait(false);
		// And make sure items like CMS languages are synced
		await CmsHelper.Sync();
	}

	private async Task<Type> DoStartApp()
	{
		var viewmodel = typeof(IntroViewModel);

		var cmsSyncTask = SyncCms();

		try
		{
			// A first launch without a login shows the intro.
			if (!HasSeenMain && !TokenHolder.IsLoggedIn)
			{
				return viewmodel;
			}

			// Seen before but logged out goes straight to main.
			if (!TokenHolder.IsLoggedIn)
			{
				return viewmodel = typeof(MainViewModel);
			}

			var tokenTask = TokenHolder.GetToken();
			await Task.WhenAll(tokenTask, cmsSyncTask).ConfigureAwait(false);
			// GetToken throws when no token is left, which lands in the catch with the intro still
			// chosen.
			viewmodel = string.IsNullOrEmpty(tokenTask.Result) ? viewmodel : typeof(MainViewModel);
		}
		catch (Exception e)
		{
			AppCenter?.TrackError(e);
			// Clearing the flag sends the next logged-out run to the intro.
			HasSeenMain = false;
		}
		finally
		{
			// Consent is set only when main is chosen, including the logged-out case.
			if (viewmodel == typeof(MainViewModel))
			{
				FirebaseService.SetConsent();
			}
			// Waits for the sync without rethrowing its failure, so startup still picks a screen.
			await Task.WhenAny(cmsSyncTask).ConfigureAwait(false);
		}

		return viewmodel;
	}
}
