using System.Reflection;
using Microsoft.Maui.Storage;
using MvvmCross;
using MvvmCross.IoC;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace TorbeZo.Tests;

/// <summary>
/// The Core application on a fresh container, as a new install: services registered and modules
/// loaded, without a phone.
/// </summary>
internal class CoreApp : Core.Application
{
    protected override Assembly GetCoreAssembly() => typeof(Core.Application).Assembly;

    public static async Task<CoreApp> Create()
    {
        Mvx.IoCProvider = new MvxIoCContainer();
        Mvx.IoCProvider.RegisterSingleton<IPreferences>(new PreferencesStore());
        var app = new CoreApp();
        app.Initialize();
        await app.ModulesTask;
        return app;
    }
}
