// Stand-in for the app's web API and the Google geocode / place services: see ApiServer.cs.
// Started with: dotnet run --project stubs/Api -- --urls http://127.0.0.1:5080
BrasaNix.Api.ApiServer.Build(args).Run();
