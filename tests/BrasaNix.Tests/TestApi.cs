using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Phone;

namespace BrasaNix.Tests;

/// <summary>stubs/Api started once in this process on a free loopback port.</summary>
public static class TestApi
{
    static readonly Lazy<string> url = new(() =>
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var address = $"http://127.0.0.1:{port}";
        BrasaNix.Api.ApiServer.Start(address);
        return address;
    });

    public static string Url => url.Value;
}

/// <summary>
/// The phone stand-in as its own process (Phone.dll beside the tests), for what needs a real restart:
/// each call is one start of the app that runs the typed commands and quits.
/// </summary>
public static class PhoneProcess
{
    public static string Run(string dataDir, IDictionary<string, string> environment, params string[] commands)
    {
        // Phone.dll runs on the tests' dependency and framework lists: the packages it shares with
        // the in-process API (ASP.NET Core framework) are not copied beside it.
        var dir = AppContext.BaseDirectory;
        var start = new ProcessStartInfo("dotnet", ["exec", "--depsfile", Path.Combine(dir, "BrasaNix.Tests.deps.json"),
            "--runtimeconfig", Path.Combine(dir, "BrasaNix.Tests.runtimeconfig.json"), Path.Combine(dir, "Phone.dll")])
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.Environment["PHONE_DATA"] = dataDir;
        start.Environment["PHONE_API"] = TestApi.Url;
        foreach (var (key, value) in environment ?? new Dictionary<string, string>())
            start.Environment[key] = value;

        using var process = Process.Start(start)!;
        var output = process.StandardOutput.ReadToEndAsync();
        foreach (var command in commands.Append("quit"))
            process.StandardInput.WriteLine(command);
        process.StandardInput.Close();
        if (!process.WaitForExit(TimeSpan.FromMinutes(2)))
            process.Kill(true);
        return output.Result;
    }
}
