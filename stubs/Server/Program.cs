// Stand-in for the app's REST server: start with
// dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080
TorbeZo.Server.ServerApp.Create(args).Run();
