// Phone stand-in: the platform's answers that the MAUI reference build cannot give (alerts, prompts and
// action sheets, the permission answer, no network when offline), patched in with Lib.Harmony.
using System.Net.Http;
using System.Reflection;
using HarmonyLib;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace Phone;

/// <summary>A question shown to the user that waits for a typed `answer TEXT`.</summary>
sealed class Question(string line, Func<string, bool> answer)
{
    public string Line { get; } = line;
    /// <summary>Takes the typed answer; false when it fits none of the choices (the question stays open).</summary>
    public Func<string, bool> Answer { get; } = answer;
}

static class Patches
{
    static bool _applied;
    internal static PhoneSettings Settings;
    internal static readonly List<Question> Questions = new();

    public static void Apply(PhoneSettings settings)
    {
        Settings = settings;
        if (_applied) return;
        _applied = true;
        var harmony = new Harmony("phone.stand-in");
        foreach (var method in typeof(Page).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            string prefix = method.Name switch
            {
                "DisplayAlert" or "DisplayAlertAsync" => method.ReturnType == typeof(Task<bool>) ? nameof(AlertChoice) : nameof(Alert),
                "DisplayPromptAsync" => nameof(Prompt),
                "DisplayActionSheet" or "DisplayActionSheetAsync" => nameof(ActionSheet),
                _ => null
            };
            // Each matched Page dialog method gets a prefix that returns false, so nothing is
            // shown: the question is printed instead, and its task completes only when a typed
            // answer fits.
            if (prefix != null) harmony.Patch(method, prefix: new HarmonyMethod(typeof(Patches), prefix));
        }
        var permission = typeof(Permissions.BasePlatformPermission);
        // Permission checks and requests never ask the user; they answer Granted or Denied from
        // the PermissionGranted setting.
        harmony.Patch(permission.GetMethod("CheckStatusAsync"), prefix: new HarmonyMethod(typeof(Patches), nameof(PermissionStatusAnswer)));
        harmony.Patch(permission.GetMethod("RequestAsync"), prefix: new HarmonyMethod(typeof(Patches), nameof(PermissionStatusAnswer)));
        harmony.Patch(permission.GetMethod("ShouldShowRationale"), prefix: new HarmonyMethod(typeof(Patches), nameof(NoRationale)));
        // EnsureDeclared is skipped, so no manifest check happens, unlike MAUI on Android, which
        // throws when a permission is not declared.
        harmony.Patch(permission.GetMethod("EnsureDeclared"), prefix: new HarmonyMethod(typeof(Patches), nameof(Skip)));
        var send = typeof(SocketsHttpHandler).GetMethod("SendAsync", BindingFlags.Instance | BindingFlags.NonPublic, [typeof(HttpRequestMessage), typeof(CancellationToken)]);
        harmony.Patch(send, prefix: new HarmonyMethod(typeof(Patches), nameof(NoNetworkWhenOffline)));
    }

    static void Ask(Question question)
    {
        lock (Questions) Questions.Add(question);
        Console.WriteLine(question.Line);
    }

    /// <summary>Gives the typed answer to the oldest open question.</summary>
    public static string AnswerOpenQuestion(string text)
    {
        Question question;
        lock (Questions) question = Questions.FirstOrDefault();
        if (question == null) return null;
        if (!question.Answer(text)) return $"[answer] '{text}' is none of the choices of: {question.Line}";
        lock (Questions) Questions.Remove(question);
        return "";
    }

    static bool Is(string typed, string choice) => choice != null && string.Equals(typed.Trim(), choice.Trim(), StringComparison.OrdinalIgnoreCase);

    static bool AlertChoice(object[] __args, ref Task<bool> __result)
    {
        string title = (string)__args[0], message = (string)__args[1], accept = (string)__args[2], cancel = (string)__args[3];
        var done = new TaskCompletionSource<bool>();
        Ask(new Question($"[alert] {title}: {message} [{accept}/{cancel}]", typed =>
        {
            if (Is(typed, accept)) done.SetResult(true);
            else if (Is(typed, cancel)) done.SetResult(false);
            else return false;
            return true;
        }));
        __result = done.Task;
        return false;
    }

    static bool Alert(object[] __args, ref Task __result)
    {
        string title = (string)__args[0], message = (string)__args[1], cancel = (string)__args[2];
        var done = new TaskCompletionSource();
        Ask(new Question($"[alert] {title}: {message} [{cancel}]", _ => { done.SetResult(); return true; }));
        __result = done.Task;
        return false;
    }

    static bool Prompt(object[] __args, ref Task<string> __result)
    {
        string title = (string)__args[0], message = (string)__args[1], accept = (string)__args[2], cancel = (string)__args[3];
        string placeholder = (string)__args[4], initial = (string)__args[7];
        var done = new TaskCompletionSource<string>();
        var hint = string.Join(" ", new[] { placeholder, initial }.Where(s => !string.IsNullOrEmpty(s)).Select(s => $"({s})"));
        Ask(new Question($"[prompt] {title}: {message} [{accept}/{cancel}] {hint}".TrimEnd(), typed =>
        {
            // The cancel button's text cancels; anything else is typed into the field and accepted.
            done.SetResult(Is(typed, cancel) ? null : typed);
            return true;
        }));
        __result = done.Task;
        return false;
    }

    static bool ActionSheet(object[] __args, ref Task<string> __result)
    {
        string title = (string)__args[0], cancel = (string)__args[1], destruction = (string)__args[2];
        var buttons = (string[])__args[^1] ?? [];
        var choices = buttons.Append(destruction).Append(cancel).Where(c => c != null).ToList();
        var done = new TaskCompletionSource<string>();
        Ask(new Question($"[actionsheet] {title}: {string.Join(" | ", choices)}", typed =>
        {
            var chosen = choices.FirstOrDefault(c => Is(typed, c))
                ?? choices.FirstOrDefault(c => c.Contains(typed.Trim(), StringComparison.OrdinalIgnoreCase));
            if (chosen == null) return false;
            done.SetResult(chosen);
            return true;
        }));
        __result = done.Task;
        return false;
    }

    static bool PermissionStatusAnswer(ref Task<PermissionStatus> __result)
    {
        __result = Task.FromResult(Settings.PermissionGranted ? PermissionStatus.Granted : PermissionStatus.Denied);
        return false;
    }

    static bool NoRationale(ref bool __result)
    {
        __result = false;
        return false;
    }

    static bool Skip() => false;

    static bool NoNetworkWhenOffline(ref Task<HttpResponseMessage> __result)
    {
        // While offline, every request through SocketsHttpHandler fails with HttpRequestException
        // before reaching the network; while online, or before Plug has run, the real send goes
        // ahead.
        if (Essentials.Connectivity?.Online != false) return true;
        __result = Task.FromException<HttpResponseMessage>(new HttpRequestException("No network: the phone is offline."));
        return false;
    }
}
