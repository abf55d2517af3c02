// Phone stand-in: starts the app the way the phone would (dispatcher, Essentials, window with a stub
// handler, App, OnStart, the pages' Appearing) and carries out typed commands on its screen.
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Hosting;

namespace Phone;

public sealed partial class PhoneHost
{
    Page _appeared;

    PhoneHost(PhoneSettings settings) => Settings = settings;

    public PhoneSettings Settings { get; }
    public MauiApp MauiApp { get; private set; }
    public Application App { get; private set; }
    public Window Window { get; private set; }
    public Shell Shell => Window?.Page as Shell;

    /// <summary>The page the user sees: the top popup, else the top modal page, else the shell's current page.</summary>
    public Page CurrentPage => UiThread.Instance.Invoke(() => Pages().LastOrDefault());

    /// <summary>Starts the app on the phone stand-in and waits until it has settled.</summary>
    public static PhoneHost Start(PhoneSettings settings = null)
    {
        var host = new PhoneHost(settings ?? PhoneSettings.FromEnvironment());
        UiThread.Instance.Invoke(host.StartApp);
        host.Settle();
        return host;
    }

    void StartApp()
    {
        var settings = Settings;
        Directory.CreateDirectory(settings.DataDir);
        settings.Export();
        var culture = new CultureInfo(settings.Culture);
        CultureInfo.DefaultThreadCurrentUICulture = culture;
        CultureInfo.CurrentUICulture = culture;
        DispatcherProvider.SetCurrent(PhoneDispatcher.Instance);
        Essentials.Plug(settings);
        Patches.Apply(settings);
        lock (Patches.Questions) Patches.Questions.Clear();
        // Routes are process-wide; a second start in one process registers them anew.
        typeof(Routing).GetMethod("Clear", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public)?.Invoke(null, null);
        BeforeApp(settings);

        MauiApp = CreateMauiApp();
        IPlatformApplication.Current = new PlatformApplication(MauiApp.Services);
        App = CreateApp();
        Application.Current = App;
        ((PlatformApplication)IPlatformApplication.Current).Application = App;
        // The window is made with a null activation state, where the platform would pass its own.
        Window = (Window)((IApplication)App).CreateWindow(null);
        Window.Handler = new StubHandler(new MauiContext(MauiApp.Services));
        ((IWindow)Window).Created();
        ((IWindow)Window).Activated();
        ShowContent();
    }

    /// <summary>Creates the current Shell tab's page (Shell makes it lazily, when the tab is shown).</summary>
    void ShowContent()
    {
        if (Shell?.CurrentItem?.CurrentItem?.CurrentItem is not IShellContentController content) return;
        try { content.GetOrCreateContent(); }
        catch (Exception e) { Console.WriteLine($"[crash] {UiThread.Describe(e)}"); }
    }

    /// <summary>The pages on screen, bottom first: the shell's page (or the window's), modal pages, popups.</summary>
    List<Page> Pages()
    {
        var root = Window?.Page;
        if (root == null) return [];
        var pages = new List<Page> { root is Shell shell ? ShellPage(shell) : root is NavigationPage nav ? nav.CurrentPage : root };
        pages.AddRange(root.Navigation.ModalStack);
        pages.AddRange(Popups());
        return pages.Where(p => p != null).ToList();
    }

    /// <summary>The top of the current tab's navigation stack (Shell.CurrentPage would give the modal page).</summary>
    static Page ShellPage(Shell shell)
    {
        var section = shell.CurrentItem?.CurrentItem;
        if (section == null) return null;
        return section.Stack.Count > 1 ? section.Stack[^1] : (section.CurrentItem as IShellContentController)?.Page;
    }

    /// <summary>Raises Disappearing on the page left and Appearing on the page now on top.</summary>
    void TrackAppearing()
    {
        ShowContent();
        var top = Pages().LastOrDefault();
        if (top == _appeared) return;
        if (_appeared != null) Screen.Call(_appeared, "SendDisappearing");
        _appeared = top;
        if (top != null) Screen.Call(top, "SendAppearing");
    }

    void Settle()
    {
        // Appearing can start loading or navigating again, so settle until the top page stays.
        for (int i = 0; i < 4; i++)
        {
            UiThread.Instance.WaitUntilSettled(Settings.SettleTimeout);
            var before = _appeared;
            UiThread.Instance.Invoke(TrackAppearing);
            if (_appeared == before) break;
        }
    }

    /// <summary>Carries out one typed command and returns what it says followed by the screen.</summary>
    public string Run(string command)
    {
        command = command.Trim();
        var space = command.IndexOf(' ');
        var verb = (space < 0 ? command : command[..space]).ToLowerInvariant();
        var rest = space < 0 ? "" : command[(space + 1)..].Trim();
        string said;
        try { said = UiThread.Instance.Invoke(() => Do(verb, rest)); }
        catch (Exception e) { said = $"[error] {UiThread.Describe(e)}"; }
        Settle();
        var screen = UiThread.Instance.Invoke(Render);
        return string.IsNullOrEmpty(said) ? screen : said + Environment.NewLine + screen;
    }

    public string Show() => Run("show");

    public void SetOnline(bool online) => UiThread.Instance.Invoke(() => Essentials.Connectivity.SetOnline(online));

    string Do(string verb, string rest)
    {
        switch (verb)
        {
            case "show" or "": return "";
            case "tab": return Tab(rest) ? "" : $"[tab] no tab '{rest}'";
            case "go": Async(() => Shell.GoToAsync(rest)); return "";
            case "back": return Back();
            case "tap": return Tap(rest);
            case "type": return Type(rest);
            case "slide": return Slide(rest);
            case "answer":
                return Patches.AnswerOpenQuestion(rest) ?? Answer(rest) ?? "[answer] nothing is asked";
            case "refresh":
                // The RefreshView shows no text of its own, so it is looked up in the page's tree.
                if (Tree(Pages().Last()).OfType<RefreshView>().FirstOrDefault(r => r.IsVisible) is not { } refresh)
                    return "[refresh] nothing to refresh";
                if (!refresh.IsEnabled || !refresh.IsRefreshEnabled) return "[refresh] pull to refresh is off";
                refresh.IsRefreshing = true;
                return "";
            case "offline": Essentials.Connectivity.SetOnline(false); return "";
            case "online": Essentials.Connectivity.SetOnline(true); return "";
        }
        return AppCommand(verb, rest) ?? $"[error] unknown command '{verb}'";
    }

    static IEnumerable<Element> Tree(Element e) =>
        ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>().SelectMany(Tree).Prepend(e);

    /// <summary>Runs async work on the UI thread and reports its failure.</summary>
    static void Async(Func<Task> work)
    {
        var task = work();
        task.ContinueWith(t => Console.WriteLine($"[error] {UiThread.Describe(t.Exception.InnerException)}"), TaskContinuationOptions.OnlyOnFaulted);
    }

    IEnumerable<ShellSection> Tabs() => Shell?.Items.SelectMany(item => item.Items) ?? [];

    bool Tab(string name)
    {
        var section = Screen.Find(Tabs(), s => [s.Title, s.Route], name);
        if (section == null) return false;
        var item = (ShellItem)section.Parent;
        if (Shell.CurrentItem != item) Shell.CurrentItem = item;
        item.CurrentItem = section;
        ShowContent();
        return true;
    }

    string Back()
    {
        if (Popups().Count > 0 || IsPopup(Pages().LastOrDefault())) Async(PopPopup);
        else if (Window.Page.Navigation.ModalStack.Count > 0) Async(() => Window.Page.Navigation.PopModalAsync());
        else if (Shell != null) Async(() => Shell.GoToAsync(".."));
        else return "[back] nowhere to go back to";
        return "";
    }

    string Tap(string text)
    {
        var page = Pages().LastOrDefault();
        if (page == null) return "[tap] no page";
        var shown = Screen.Walk(page).Where(s => s.Match != null).ToList();
        var pickers = shown.Select(s => s.Element).OfType<Picker>().ToList();
        var hit = Screen.Find(shown, s => [s.Match], text);
        if (hit == null || !string.Equals(hit.Match.Trim(), text.Trim(), StringComparison.OrdinalIgnoreCase))
        {
            // An exact picker option or tab wins over a text that only contains the words.
            var picker = Screen.Find(Screen.Walk(page).Select(s => s.Element).OfType<Picker>(), p => p.Items, text);
            if (picker != null && (hit == null || picker.Items.Any(i => string.Equals(i, text, StringComparison.OrdinalIgnoreCase))))
            {
                picker.SelectedIndex = picker.Items.IndexOf(Screen.Find(picker.Items, i => [i], text));
                return "";
            }
            if (Pages().Count == 1 && Screen.Find(Tabs(), s => [s.Title], text) is { } tab
                && (hit == null || string.Equals(tab.Title, text, StringComparison.OrdinalIgnoreCase)))
            {
                Tab(tab.Title);
                return "";
            }
        }
        if (hit == null) return $"[tap] nothing shows '{text}'";
        var said = Press(hit, text, page);
        // A text shown twice (a heading and a row): the finger taps the one that does something.
        foreach (var other in shown.Where(s => s != hit && string.Equals(s.Match.Trim(), hit.Match.Trim(), StringComparison.OrdinalIgnoreCase)))
            if (said.EndsWith("does nothing")) said = Press(other, text, page);
        // ... or the option of that text in a picker beside it.
        var option = Screen.Walk(page).Select(s => s.Element).OfType<Picker>().FirstOrDefault(p => p.Items.Contains(hit.Match.Trim(), StringComparer.OrdinalIgnoreCase));
        if (said.EndsWith("does nothing") && option != null)
        {
            option.SelectedIndex = option.Items.IndexOf(Screen.Find(option.Items, i => [i], hit.Match));
            said = "";
        }
        return said;
    }

    static string Press(Shown hit, string text, Page page)
    {
        switch (hit.Element)
        {
            case VisualElement { IsEnabled: false }:
                return $"[tap] '{hit.Match}' is disabled";
            case Button or ImageButton:
                // Only SendClicked runs, so Clicked and the button's command follow, but Pressed
                // and Released, which a real tap also raises on a MAUI button, never fire here.
                Screen.Call(hit.Element, "SendClicked");
                return "";
            case RadioButton radio:
                radio.IsChecked = true;
                return "";
            case MenuItem menu:
                Screen.Call(menu, "Activate");
                return "";
            case Label { FormattedText: { } formatted }:
                var span = formatted.Spans.FirstOrDefault(s => s.GestureRecognizers.Count > 0 && s.Text?.Contains(text.Trim(), StringComparison.OrdinalIgnoreCase) == true);
                if (span != null)
                {
                    foreach (var tap in span.GestureRecognizers.OfType<TapGestureRecognizer>()) Screen.Call(tap, "SendTapped", hit.Element);
                    return "";
                }
                break;
        }
        for (Element e = hit.Element; e != null && e is not Page; e = e.Parent)
        {
            if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } taps)
            {
                foreach (var tap in taps) Screen.Call(tap, "SendTapped", view);
                return "";
            }
            if (hit.Item != null && e == hit.Item.Root) return Select(hit.Item);
            if (hit.Item != null && e == hit.Item.Owner) return Select(hit.Item);
        }
        // A label beside a switch or check box toggles it.
        for (Element e = hit.Element.Parent; e != null && e is not Page; e = e.Parent)
        {
            var toggles = ((IVisualTreeElement)e).GetVisualChildren().OfType<View>().Where(v => v is Switch or CheckBox).ToList();
            if (toggles.Count == 1)
            {
                if (toggles[0] is Switch s) s.IsToggled = !s.IsToggled;
                else if (toggles[0] is CheckBox c) c.IsChecked = !c.IsChecked;
                return "";
            }
            if (toggles.Count > 1) break;
        }
        return $"[tap] '{hit.Match}' does nothing";
    }

    static string Select(ItemRef item)
    {
        if (item.Owner is ListView rows) return TapRow(rows, item.Item);
        if (item.Owner is not SelectableItemsView list || list.SelectionMode == SelectionMode.None)
            return $"[tap] the list item does nothing";
        if (list.SelectionMode == SelectionMode.Multiple)
        {
            if (!list.SelectedItems.Remove(item.Item)) list.SelectedItems.Add(item.Item);
            return "";
        }
        if (Equals(list.SelectedItem, item.Item)) list.SelectedItem = null;
        list.SelectedItem = item.Item;
        return "";
    }

    /// <summary>A ListView row tapped: the list raises ItemTapped (and selects it); a group header does nothing.</summary>
    static string TapRow(ListView rows, object item)
    {
        var cells = ((ITemplatedItemsView<Cell>)rows).TemplatedItems;
        if (!rows.IsGroupingEnabled)
        {
            var index = cells.GetGlobalIndexOfItem(item);
            if (index < 0) return "[tap] the list item does nothing";
            rows.NotifyRowTapped(index, cells[index]);
            return "";
        }
        var (group, inGroup) = cells.GetGroupAndIndexOfItem(item);
        if (group < 0 || inGroup < 0) return "[tap] the list item does nothing";
        rows.NotifyRowTapped(group, inGroup, cells.GetGroup(group)[inGroup]);
        return "";
    }

    /// <summary>`type NAME-OR-PLACEHOLDER TEXT`: the longest leading words naming an input name it.</summary>
    string Type(string rest)
    {
        var page = Pages().LastOrDefault();
        var inputs = Screen.Walk(page).Select(s => s.Element).OfType<InputView>().ToList();
        var words = rest.Split(' ');
        for (int pass = 0; pass < 2; pass++)
            for (int n = words.Length - 1; n >= 1; n--)
            {
                var key = string.Join(' ', words[..n]);
                var input = inputs.FirstOrDefault(i => Screen.Names(i, page).Append(i.Placeholder).Any(name => name != null &&
                    (pass == 0 ? string.Equals(name, key, StringComparison.OrdinalIgnoreCase) : name.Contains(key, StringComparison.OrdinalIgnoreCase))));
                if (input == null) continue;
                // The whole text is set at once, so TextChanged fires once and not once per key as
                // typing on a phone keyboard would.
                input.Text = string.Join(' ', words[n..]);
                if (input is SearchBar search) Screen.Call(search, "OnSearchButtonPressed");
                return "";
            }
        return $"[type] no input named '{rest}'";
    }

    string Slide(string rest)
    {
        var page = Pages().LastOrDefault();
        var space = rest.LastIndexOf(' ');
        if (space < 0 || !double.TryParse(rest[(space + 1)..], NumberStyles.Float, CultureInfo.InvariantCulture, out var value))
            return "[slide] usage: slide NAME VALUE";
        var name = rest[..space];
        var slider = Screen.Find(Screen.Walk(page).Select(s => s.Element).OfType<Slider>(), s => Screen.Names(s, page), name);
        if (slider == null) return $"[slide] no slider '{name}'";
        Screen.Call(slider, "SendDragStarted");
        // The value jumps in one step, so ValueChanged fires once rather than for each position a
        // real drag passes through.
        slider.Value = value;
        Screen.Call(slider, "SendDragCompleted");
        return "";
    }

    string Render()
    {
        var sb = new StringBuilder();
        if (Shell != null)
        {
            var current = Shell.CurrentItem?.CurrentItem;
            sb.AppendLine("tabs: " + string.Join(" | ", Tabs().Select(t => (t == current ? "*" : "") + t.Title)));
        }
        var pages = Pages();
        // The pages beneath a modal page or popup are covered: only their names are shown.
        foreach (var page in pages)
        {
            var kind = IsPopup(page) ? "popup " : Window.Page.Navigation.ModalStack.Contains(page) ? "modal " : "";
            var title = $"{kind}{page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : ": " + page.Title)}";
            if (page != pages[^1]) { sb.AppendLine($"(under: {title})"); continue; }
            sb.AppendLine($"== {title} ==");
            Screen.Print(sb, Screen.Walk(page));
        }
        lock (Patches.Questions)
            foreach (var question in Patches.Questions) sb.AppendLine("open: " + question.Line);
        if (OpenAppQuestion() is { } sheet) sb.AppendLine("open: " + sheet);
        return sb.ToString().TrimEnd();
    }

    sealed class PlatformApplication(IServiceProvider services) : IPlatformApplication
    {
        public IServiceProvider Services { get; } = services;
        public IApplication Application { get; set; }
    }

    /// <summary>The window's handler: there is no native window, only the MAUI context.</summary>
    sealed class StubHandler(IMauiContext context) : IElementHandler
    {
        /// <summary>
        /// No native view exists: PlatformView is null, and UpdateValue and Invoke drop every
        /// property and command, where a MAUI handler maps them onto the platform window.
        /// </summary>
        public object PlatformView => null;
        public IElement VirtualView { get; private set; }
        public IMauiContext MauiContext { get; private set; } = context;
        public void SetMauiContext(IMauiContext mauiContext) => MauiContext = mauiContext;
        public void SetVirtualView(IElement view) => VirtualView = view;
        public void UpdateValue(string property) { }
        public void Invoke(string command, object args = null) { }
        public void DisconnectHandler() => VirtualView = null;
    }

    // The app's own part (App/): what to start and the commands that reach app or package types.
    static partial void BeforeApp(PhoneSettings settings);
    private static partial MauiApp CreateMauiApp();
    private static partial Application CreateApp();
    /// <summary>Popups shown outside the window's modal stack.</summary>
    private partial IReadOnlyList<Page> Popups();
    private static partial bool IsPopup(Page page);
    private static partial Task PopPopup();
    private partial string Answer(string text);
    private static partial string OpenAppQuestion();
    private partial string AppCommand(string verb, string rest);
}
