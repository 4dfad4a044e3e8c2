/*
 * Persists the selected backend environment and derives the API endpoint from it.
 * SwitchEnvironment applies a change to the running app. It stores the new value, resets the
 * startup and CMS helpers, repoints the REST base URLs and relabels the Sentry scope. By default
 * it also restarts navigation at the splash screen.
 */
using TorbeZo.Core.Attributes;
using TorbeZo.Core.Common;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.Services.Helpers;
using TorbeZo.Core.ViewModels.Common;
using Sentry;

namespace TorbeZo.Core.Services;

public class EnvironmentService(IPreferences preferences, IFreedNavigationService navigationService, Application application)
{
    IPreferences Preferences { get; } = preferences;
    IFreedNavigationService NavigationService { get; } = navigationService;
    Application Application { get; } = application;

    /// <summary>
    /// These are resolved from the IoC container on each access rather than injected. The ?. yields
    /// null when no provider exists, and SwitchEnvironment then skips that reset.
    /// </summary>
    static StartupHelper StartupHelper => Mvx.IoCProvider?.Resolve<StartupHelper>();
    static CmsHelper CmsHelper => Mvx.IoCProvider?.Resolve<CmsHelper>();

    public Common.Environment Environment
    {
        // Stored as an int under the key Environment in the EnvironmentService preference group.
        // When nothing is stored, 0 is read and cast to the enum.
        get => (Common.Environment)Preferences.Get<int>(nameof(Environment), 0, nameof(EnvironmentService));
        set => Preferences.Set(nameof(Environment), (int)value, nameof(EnvironmentService));
    }

    /// <summary>
    /// The setting TORBEZO_API_ENDPOINT, when set, points every environment at that server. Any
    /// value not listed falls back to the production endpoint.
    /// </summary>
    public string ApiEndpoint => System.Environment.GetEnvironmentVariable("TORBEZO_API_ENDPOINT") is { Length: > 0 } endpoint ? endpoint : Environment switch
    {
        Common.Environment.Production => "https://app.example",
        Common.Environment.Accept => "https://acceptance.example",
        Common.Environment.Test => "https://test.example",
        _ => "https://app.example"
    };
    
    public void SwitchEnvironment(Common.Environment environment, bool navigateToSplash = true)
    {
        // Choosing the current environment returns early, so no reset or navigation happens.
        if (environment == Environment) return;
        // This must be written before UpdateBaseUrls below, because ApiEndpoint reads this
        // property to pick the URL.
        Environment = environment;
        StartupHelper?.Reset();
        CmsHelper?.Reset();
        
        BaseRestApi.UpdateBaseUrls(ApiEndpoint);
        
        Modules.GetModule<FreedSentry>()?.ConfigureScope(scope =>
        {
            scope.Environment = OGSentryConfigurationAttribute.GetEnvironment(environment);
        });

        if (navigateToSplash)
        {
            // The old stack is cleared first, so screens built against the previous backend are
            // gone before the splash screen starts over.
            NavigationService.ClearStackAndContinueWith(async () =>
            {
                await NavigationService.Navigate<SplashViewModel>();
            });
        }
    }
}
