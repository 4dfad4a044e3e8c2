/*
 * Keeps the OAuth access token, refresh token and expiry in device preferences and hands a valid
 * access token to callers. GetToken waits for internet access, then takes a one-slot semaphore so
 * callers check expiry and refresh one at a time. Login, refresh and revoke all go through the
 * auth API, and ParseTokenResponse stores each token result or clears stored tokens on a 401
 * reply. Logout unregisters notifications, revokes the refresh token, raises the static logout
 * event, then wipes the stored tokens.
 */
using System.Net;
using TorbeZo.Core.Attributes;
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.SAL.Inputs.OAuth;
using TorbeZo.Core.SAL.Responses.OAuth;

namespace TorbeZo.Core.Services.Auth;

internal class TokenHolder : Contracts.ITokenHolder
{
	/// <summary>
	/// Static handler list, raised from Logout before the tokens are cleared.
	/// </summary>
	public static EventHandler OnLogoutEvent { get; set; }

	private IPreferences Preferences { get; }

	private IAuthApi AuthApi { get; }

	private ConnectivityService ConnectivityService { get; }

	/// <summary>
	/// One slot, so GetToken callers queue here and refresh one at a time.
	/// </summary>
	private SemaphoreSlim TokenGate { get; } = new SemaphoreSlim(initialCount: 1, maxCount: 1);

	public TokenHolder(IPreferences preferences, IAuthApi authApi, ConnectivityService connectivityService)
	{
		Preferences = preferences;
		AuthApi = authApi;
		ConnectivityService = connectivityService;

		// Generated once and persisted, so the same device id is sent on later runs.
		DeviceId ??= Guid.NewGuid().ToString();
	}

	private string AccessToken
	{
		get => Preferences.Get(nameof(AccessToken), default(string));
		set => Preferences.Set(nameof(AccessToken), value);
	}

	private string RefreshToken
	{
		get => Preferences.Get(nameof(RefreshToken), default(string));
		set => Preferences.Set(nameof(RefreshToken), value);
	}

	private DateTime? ExpiresAt
	{
		// With nothing stored this yields DateTime.MinValue, which counts as expired.
		get => new DateTime(Preferences.Get(nameof(ExpiresAt), DateTime.MinValue.Ticks));
		set
		{
			// Null is ignored, leaving the stored ticks as they were.
			if (!value.HasValue) return;

			Preferences.Set(nameof(ExpiresAt), value.Value.Ticks);
		}
	}

	private bool IsTokenExpired => ExpiresAt is not { } expiresAt || expiresAt < DateTime.UtcNow;

	public string DeviceId
	{
		get => Preferences.Get(nameof(DeviceId), default(string));
		private set => Preferences.Set(nameof(DeviceId), value);
	}

	public bool IsLoggedIn => !string.IsNullOrEmpty(AccessToken);

	private void ParseTokenResponse(Task<TokenResponse> task)
	{
		// Runs as a continuation, and rethrowing faults that continuation so the awaiting caller
		// still sees the error.
		if (task.IsFaulted)
		{
			AppCenter?.TrackError(task.Exception!, properties: new Dictionary<string, string> { { "error", "foutmelding bij api call" } });

			// Only a 401 wipes stored tokens; other failures keep them.
			if (task.Exception.GetException() is RestException { StatusCode: HttpStatusCode.Unauthorized })
			{
				ClearTokenData();
			}

			throw task.Exception!;
		}

		var tokenResponse = task.Result;

		AccessToken = tokenResponse.AccessToken;
		RefreshToken = tokenResponse.RefreshToken;
		// Stored as an absolute UTC time; for example, expires_in 3600 gives now plus one hour.
		ExpiresAt = DateTime.UtcNow.AddSeconds(tokenResponse.ExpiresInSeconds);
	}

	public async Task<string> GetToken()
	{
		try
		{
			while (!ConnectivityService.HasInternetAccess)
			{
				SentrySdk.AddBreadcrumb("TokenHolder.GetToken connectivity check", "info", "default");
				await Task.Delay(250);
			}

			await TokenGate.WaitAsync();
			SentrySdk.AddBreadcrumb("TokenHolder.GetToken semaphore", "info", "default");

			if (IsTokenExpired)
			{
				SentrySdk.AddBreadcrumb("TokenHolder.GetToken Do refresh", "info", "default");
				await DoRefreshToken();
			}

			// Covers a refresh that was skipped because no access token was stored.
			if (string.IsNullOrEmpty(AccessToken))
			{
				SentrySdk.AddBreadcrumb("TokenHolder.GetToken AccessToken is empty", "info", "default");
				throw new UnauthorizedAccessException();
			}

			return AccessToken;
		}
		catch (Exception e)
		{
			AppCenter?.TrackError(e);
			throw;
		}
		finally
		{
			TokenGate.Release();
		}
	}

	public async Task DoRefreshToken()
	{
		// Without an access token there is nothing to refresh, so GetToken then throws.
		if (!IsLoggedIn) return;

		await AuthApi.RefreshToken(new() { Device = DeviceId, RefreshToken = RefreshToken }).ContinueWith(ParseTokenResponse);
	}

	public async Task<bool> Login(LoginRequest loginRequest)
	{
		try
		{
			loginRequest.Language = CoreConfigAttribute.GetLanguageId();
			loginRequest.Device = DeviceId;
			// A failure here skips the success log and the points task and goes to the catch.
			await AuthApi.FetchToken(loginRequest).ContinueWith(ParseTokenResponse);
			FirebaseService.LogLogin();

			Mvx.IoCProvider.Resolve<PointsHelper>().SetPointsTask();
			
			return true;
		}
		catch
		{
			FirebaseService.LogLogin(false);
			throw;
		}
	}

	public async Task Logout()
	{
		await Mvx.IoCProvider.Resolve<NotificationService>().UnRegister();

		var revokeTask = AuthApi.RevokeToken(new() { Device = DeviceId, RefreshToken = RefreshToken });
		// The continuation swallows a failed revoke, so logout goes on regardless.
		await revokeTask.ContinueWith(task => task.IsCompletedSuccessfully && task.Result);

		OnLogoutEvent?.Invoke(this, new EventArgs());
		ClearTokenData();
	}

	private void ClearTokenData()
	{
		AccessToken = null;
		RefreshToken = null;
		ExpiresAt = null;
	}
}
