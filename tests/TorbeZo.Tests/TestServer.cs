using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.Extensions.DependencyInjection;

namespace TorbeZo.Tests;

/// <summary>
/// The REST server stand-in, in-process on a free loopback port with fresh seed data; the app is
/// pointed at it through TORBEZO_API_ENDPOINT.
/// </summary>
internal sealed class TestServer : IAsyncDisposable
{
    private readonly WebApplication _app;

    private TestServer(WebApplication app, string url)
    {
        _app = app;
        Url = url;
    }

    public string Url { get; }

    public TorbeZo.Server.Store Store => _app.Services.GetRequiredService<TorbeZo.Server.Store>();

    public static async Task<TestServer> Start(int tokenLifetimeSeconds = 3600)
    {
        var app = TorbeZo.Server.ServerApp.Create(["--urls", "http://127.0.0.1:0", $"--TokenLifetimeSeconds={tokenLifetimeSeconds}", "--Logging:LogLevel:Default=Warning"]);
        await app.StartAsync();
        var url = app.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>()!.Addresses.First();
        System.Environment.SetEnvironmentVariable("TORBEZO_API_ENDPOINT", url);
        return new TestServer(app, url);
    }

    public async ValueTask DisposeAsync() => await _app.DisposeAsync();
}
