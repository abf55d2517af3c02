// Stand-in for the Controls.UserDialogs.Maui package (not served by any registry here): an action sheet's
// title, options and cancel option.
namespace Controls.UserDialogs.Maui;

public class ActionSheetConfig
{
    public string Title { get; set; }

    public ActionSheetOption Cancel { get; set; }

    public IList<ActionSheetOption> Options { get; } = new List<ActionSheetOption>();

    public ActionSheetConfig Add(string text, Action action = null, string icon = null)
    {
        Options.Add(new ActionSheetOption(text, action, icon));
        return this;
    }
}

public class ActionSheetOption
{
    public ActionSheetOption(string text, Action action = null, string icon = null)
    {
        Text = text;
        Action = action;
        ItemIcon = icon;
    }

    public string Text { get; }

    public Action Action { get; }

    public string ItemIcon { get; }
}
