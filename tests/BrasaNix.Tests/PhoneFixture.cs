using BrasaNix.Helpers;
using BrasaNix.Services;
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

/// <summary>Steps the tests share: a known screen to start from, the lines of a screen, what the phone prints, and the app's store.</summary>
static class Steps
{
    public static IDatabaseService Db => ViewModelLocator.Resolve<IDatabaseService>();

    /// <summary>Shows the tab's own page: modal pages and pages pushed in the tab are closed.</summary>
    public static string Home(PhoneHost host, string tabRoute)
    {
        var screen = host.Run("tab " + tabRoute);
        for (int i = 0; i < 6 && (host.Shell.Navigation.ModalStack.Count > 0 || host.Shell.CurrentItem.CurrentItem.Stack.Count > 1); i++)
            screen = host.Run("back");
        return screen;
    }

    /// <summary>The lines of a screen between two lines starting so (the end line excluded).</summary>
    public static List<string> Lines(string screen, string from, string to = null)
    {
        var lines = screen.Split('\n').Select(l => l.Trim()).ToList();
        var start = lines.FindIndex(l => l.StartsWith(from));
        if (start < 0) return [];
        var rest = lines.Skip(start + 1).ToList();
        var end = to == null ? -1 : rest.FindIndex(l => l.StartsWith(to));
        return end < 0 ? rest : rest.Take(end).ToList();
    }

    /// <summary>
    /// What the phone prints (links opened, calls, shares, e-mails, alerts) while the command runs, then the
    /// screen; work the app's own code starts, if given, runs on the UI thread first.
    /// </summary>
    public static string Printed(PhoneHost host, string command, Action work = null)
    {
        var before = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            if (work != null) PhoneFixture.OnUi(work);
            var screen = host.Run(command);
            return printed + screen;
        }
        finally { Console.SetOut(before); }
    }
}
