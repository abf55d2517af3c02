// Stand-in for the CommunityToolkit.Maui package (not served by any registry here): a snackbar that is
// "shown" by printing "[snackbar] message"; the last one shown stays in Snackbar.Last so the phone
// stand-in can read it and tap its action.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Alerts;

public class Snackbar
{
    public static Snackbar Last { get; private set; }

    public string Text { get; init; }

    public Action Action { get; init; }

    public string ActionButtonText { get; init; }

    public TimeSpan Duration { get; init; }

    public SnackbarOptions VisualOptions { get; init; }

    public static Snackbar Make(string message, Action action = null, string actionButtonText = "OK", TimeSpan? duration = null, SnackbarOptions visualOptions = null)
    {
        return new Snackbar
        {
            Text = message,
            Action = action,
            ActionButtonText = actionButtonText,
            Duration = duration ?? TimeSpan.FromSeconds(3),
            VisualOptions = visualOptions ?? new SnackbarOptions()
        };
    }

    public Task Show()
    {
        Last = this;
        Console.WriteLine($"[snackbar] {Text}");
        return Task.CompletedTask;
    }
}
