using Microsoft.Maui.ApplicationModel;
using Phone;

namespace BrasaNix.Tests;

/// <summary>One app started on the phone stand-in (fresh data folder, online) shared by the tests of a collection.</summary>
public sealed class PhoneFixture : IDisposable
{
    public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "brasanix-phone-" + Guid.NewGuid().ToString("N"));

    public PhoneHost Host { get; }

    public PhoneFixture()
    {
        Host = PhoneHost.Start(new PhoneSettings
        {
            DataDir = DataDir,
            Api = TestApi.Url,
        });
    }

    /// <summary>Runs work on the app's UI thread, where the app's own code runs.</summary>
    public static T OnUi<T>(Func<T> work) => MainThread.InvokeOnMainThreadAsync(work).Result;

    public static void OnUi(Action work) => MainThread.InvokeOnMainThreadAsync(work).Wait();

    public void Dispose()
    {
        try { Directory.Delete(DataDir, true); } catch (IOException) { }
    }
}

[CollectionDefinition("phone")]
public sealed class PhoneCollection : ICollectionFixture<PhoneFixture>
{
}
