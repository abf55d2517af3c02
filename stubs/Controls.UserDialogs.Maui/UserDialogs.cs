// Stand-in for the Controls.UserDialogs.Maui package (not served by any registry here): toasts and action
// sheets, "shown" by printing "[toast] text" and "[actionsheet] Title: A | B | Cancel". The last toast and
// the open action sheet are kept, so the phone stand-in can read them and pick an option by its text.
namespace Controls.UserDialogs.Maui;

public interface IUserDialogs
{
    void ShowToast(string message);

    IDisposable ActionSheet(ActionSheetConfig config);
}

public class UserDialogs : IUserDialogs
{
    public static UserDialogs Instance { get; } = new();

    public string LastToast { get; private set; }

    public ActionSheetConfig OpenActionSheet { get; private set; }

    public void ShowToast(string message)
    {
        LastToast = message;
        Console.WriteLine($"[toast] {message}");
    }

    public IDisposable ActionSheet(ActionSheetConfig config)
    {
        OpenActionSheet = config;
        var texts = config.Options.Select(x => x.Text).ToList();
        if (config.Cancel is not null)
            texts.Add(config.Cancel.Text);
        Console.WriteLine($"[actionsheet] {config.Title}: {string.Join(" | ", texts)}");
        return new Closer(this, config);
    }

    /// <summary>
    /// Closes the open action sheet and runs the action of its option (or its cancel option) showing
    /// <paramref name="text"/>. False when no open sheet has such an option.
    /// </summary>
    public bool Pick(string text)
    {
        var config = OpenActionSheet;
        var option = config?.Options.FirstOrDefault(x => x.Text == text)
            ?? (config?.Cancel?.Text == text ? config.Cancel : null);
        if (option is null)
            return false;

        OpenActionSheet = null;
        option.Action?.Invoke();
        return true;
    }

    class Closer : IDisposable
    {
        readonly UserDialogs owner;
        readonly ActionSheetConfig config;

        public Closer(UserDialogs owner, ActionSheetConfig config)
        {
            this.owner = owner;
            this.config = config;
        }

        public void Dispose()
        {
            if (owner.OpenActionSheet == config)
                owner.OpenActionSheet = null;
        }
    }
}
