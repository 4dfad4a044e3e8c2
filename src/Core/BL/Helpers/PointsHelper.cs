/*
 * Keeps the logged-in user's point balance and reports changes to bindings. The constructor starts
 * a background fetch and subscribes to logout, which clears the balance. Callers can await Wait
 * for the latest fetch or start a new one with SetPointsTask. A one-slot semaphore serializes
 * fetches. A fetch is skipped when the user is logged out, or when points are already known unless
 * a refetch is forced.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using TorbeZo.Core.SAL.Contracts;
using TorbeZo.Core.Services.Auth;
using TorbeZo.Core.Services.Contracts;

namespace TorbeZo.Core.BL.Helpers;

internal class PointsHelper : INotifyPropertyChanged
{
    private int? _points;

    private IPointsApi PointsApi { get; }
    private ITokenHolder TokenHolder { get; }

    private Task FetchPointsTask { get; set; }
    private SemaphoreSlim PointsLock { get; } = new(1, 1);

    public PointsHelper(IPointsApi pointsApi, ITokenHolder tokenHolder)
    {
        PointsApi = pointsApi;
        TokenHolder = tokenHolder;

        // Subscribes to a static event, so that event keeps a reference to this instance.
        Services.Auth.TokenHolder.OnLogoutEvent += OnLogout;

        FetchPointsTask = Task.Run(() => FetchPoints(false));
    }

    private void OnLogout(object sender, EventArgs e)
    {
        Clear();
    }

    public void SetPointsTask()
    {
        FetchPointsTask = Task.Run(() => FetchPoints(false));
    }

    public void Clear()
    {
        Points = null;
    }

    public async Task Wait()
    {
        // Awaits whichever fetch task was started last, by the constructor or by SetPointsTask.
        await FetchPointsTask.ConfigureAwait(false);
    }

    public async Task FetchPoints(bool forceRefetch = false)
    {
        try
        {
            // The lock is taken before the checks, so a second caller waits and then finds the
            // points the first caller loaded.
            await PointsLock.WaitAsync();

            if (!TokenHolder.IsLoggedIn)
                return;

            if (!forceRefetch)
            {
                if (Points is not null)
                    return;
            }

            var response = await PointsApi.FetchPoints();
            // Assigned through the property so that the change notifications are raised.
            Points = response.Data;
        }
        finally
        {
            PointsLock.Release();
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public bool ShowPoints => Points is not null;

    public int? Points
    {
        get => _points;
        set
        {
            // No notification when the value is unchanged, for example when a forced refetch
            // returns the same balance.
            if (_points == value)
                return;

            _points = value;
            // Only ShowPoints and DisplayPoints are announced, not Points itself.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(ShowPoints)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DisplayPoints)));
        }
    }

    public string DisplayPoints => Points?.ToString();
}
