/*
 * Tracks the last known network state and uses it to show or hide a no-internet error screen.
 * Losing internet pushes an ErrorViewModel, and regaining it closes that screen.
 * StartUpConnectionCheck holds app start until the ConnectivityChanged handler reports internet
 * again.
 */
using TorbeZo.Core.BL.Helpers;
using TorbeZo.Core.Services.Helpers;
using TorbeZo.Core.ViewModels.Common;

namespace TorbeZo.Core.Services;

class ConnectivityService
{   
    NetworkAccess CurrentState { get; set; } = Connectivity.NetworkAccess;
    
    public ConnectivityService(IFreedNavigationService navigationService)
    {
        Connectivity.ConnectivityChanged += OnConnectivityChanged;
        NavigationService = navigationService;
    }
    
    async void OnConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
    {
        // Events that repeat the stored state are ignored, so the screen is not pushed or closed
        // twice.
        if (e.NetworkAccess == CurrentState) return;
        CurrentState = e.NetworkAccess;
        if (CurrentState == NetworkAccess.Internet)
        {
            ErrorViewModel vm = NavigationService.GetViewModel<ErrorViewModel>();
            if (vm is not null) await NavigationService.Close(vm);
        }
        else
        {
            // Every non-internet state reaches this branch, for example None followed by Local.
            // This check stops a second error screen from stacking on the first.
            if (NavigationService.GetViewModel<ErrorViewModel>() is null)
            {
                await CreateErrorViewModel(); 
            }
        }
    }

    IFreedNavigationService NavigationService { get; }
    
    public bool HasInternetAccess => CurrentState == NetworkAccess.Internet;

    public async Task StartUpConnectionCheck()
    {
        CurrentState = Connectivity.NetworkAccess;
        if (HasInternetAccess) return;
        await CreateErrorViewModel();

        // After this point only OnConnectivityChanged updates CurrentState, so the loop polls once
        // a second until that handler records Internet.
        while (!HasInternetAccess)
        {
            await Task.Delay(1000);
        }
    }

    async Task CreateErrorViewModel()
    {
        // Runs the local translation check before the two Translate lookups below build the title
        // and body.
        CmsHelper.CheckLocalTranslates();

        ErrorHelper errorHelper = new();
        errorHelper.Title = "Common_NoInternetTitle".Translate();
        errorHelper.Body = "Common_NoInternetBody".Translate();

        ErrorViewModel vm = new(errorHelper);
        await NavigationService.Navigate(vm);
    }
}
