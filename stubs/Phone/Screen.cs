// Phone stand-in: what the screen shows, read from the MAUI element tree (no renderer runs here), and the
// views a typed command acts on.
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace Phone;

/// <summary>A list item realised from its template, with the list (CollectionView or ListView) that shows it.</summary>
sealed record ItemRef(Element Owner, object Item, View Root);

/// <summary>One text on the screen: the element showing it, its list nesting depth, the text printed and the text a tap matches.</summary>
sealed record Shown(Element Element, int Depth, string Text, string Match, ItemRef Item);

static class Screen
{
    static readonly ConditionalWeakTable<ItemsView, Dictionary<object, View>> Realised = new();

    public static List<Shown> Walk(Page page)
    {
        var list = new List<Shown>();
        foreach (var tool in page.ToolbarItems)
        {
            var text = tool.Text ?? SemanticProperties.GetDescription(tool) ?? tool.AutomationId ?? (tool.IconImageSource as FileImageSource)?.File;
            if (!string.IsNullOrEmpty(text)) list.Add(new Shown(tool, 0, $"[{text}]", text, null));
        }
        Visit(page, 0, null, list);
        return list;
    }

    static void Visit(Element e, int depth, ItemRef item, List<Shown> list)
    {
        // Only IsVisible hides a view here: one with zero opacity, no size or scrolled off screen
        // is still listed, unlike what a phone shows.
        if (e is VisualElement { IsVisible: false }) return;
        var (text, match) = Describe(e);
        if (text != null) list.Add(new Shown(e, depth, text, match, item));
        if (e is ItemsView items)
        {
            VisitItems(items, depth, item, list);
            return;
        }
        if (e is ListView rows)
        {
            VisitRows(rows, depth, list);
            return;
        }
        foreach (var child in ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>().ToList())
            Visit(child, depth, item, list);
    }

    static void VisitItems(ItemsView view, int depth, ItemRef outer, List<Shown> list)
    {
        if (view is StructuredItemsView s) Extra(view, s.Header, s.HeaderTemplate, depth, outer, list);
        var source = view.ItemsSource?.Cast<object>().ToList() ?? [];
        if (view is CarouselView carousel)
            source = carousel.Position >= 0 && carousel.Position < source.Count ? [source[carousel.Position]] : [];
        var cache = Realised.GetOrCreateValue(view);
        var kept = new Dictionary<object, View>(ReferenceEqualityComparer.Instance);
        void Item(object item, DataTemplate template)
        {
            if (template == null)
            {
                list.Add(new Shown(view, depth + 1, item?.ToString(), item?.ToString(), new ItemRef(view, item, null)));
                return;
            }
            if (item == null) return;
            if (!cache.TryGetValue(item, out var root))
            {
                root = Realise(template, item, view);
                if (root == null) return;
            }
            kept[item] = root;
            Visit(root, depth + 1, new ItemRef(view, item, root), list);
        }
        if (view is GroupableItemsView { IsGrouped: true } grouped)
        {
            foreach (var group in source)
            {
                Item(group, grouped.GroupHeaderTemplate);
                foreach (var item in (group as IEnumerable)?.Cast<object>() ?? []) Item(item, view.ItemTemplate);
                if (grouped.GroupFooterTemplate != null) Item(group, grouped.GroupFooterTemplate);
            }
        }
        else
        {
            // Every item is realised and listed, whereas a CollectionView on a device makes views
            // only for the items scrolled into view.
            foreach (var item in source) Item(item, view.ItemTemplate);
        }
        cache.Clear();
        foreach (var (item, root) in kept) cache[item] = root;
        if (source.Count == 0) Extra(view, view.EmptyView, view.EmptyViewTemplate, depth, outer, list);
        if (view is StructuredItemsView f) Extra(view, f.Footer, f.FooterTemplate, depth, outer, list);
    }

    /// <summary>A ListView's cells as its platform list makes them from the templates: each group's header, then its rows.</summary>
    static void VisitRows(ListView view, int depth, List<Shown> list)
    {
        var cells = ((ITemplatedItemsView<Cell>)view).TemplatedItems;
        void Row(Cell cell)
        {
            if (cell is ViewCell { View: { } root }) Visit(root, depth + 1, new ItemRef(view, cell.BindingContext, root), list);
        }
        if (!view.IsGroupingEnabled)
        {
            // All cells are walked, not only the rows a device's list would have on screen.
            for (int i = 0; i < cells.Count; i++) Row(cells[i]);
            return;
        }
        for (int g = 0; g < cells.Count; g++)
        {
            var group = cells.GetGroup(g);
            Row(group.HeaderContent);
            for (int i = 0; i < group.Count; i++) Row(group[i]);
        }
    }

    /// <summary>A header, footer or empty view: a text, a view, or a template for an object.</summary>
    static void Extra(ItemsView owner, object value, DataTemplate template, int depth, ItemRef outer, List<Shown> list)
    {
        if (value == null && template == null) return;
        if (value is View view) { if (view.Parent == null) view.Parent = owner; Visit(view, depth, outer, list); }
        else if (template != null && Realise(template, value ?? owner.BindingContext, owner) is { } root) Visit(root, depth, outer, list);
        else if (value is string text) list.Add(new Shown(owner, depth, text, text, outer));
    }

    static View Realise(DataTemplate template, object item, ItemsView owner)
    {
        if (template is DataTemplateSelector selector) template = selector.SelectTemplate(item, owner);
        var content = template?.CreateContent();
        var root = content as View ?? (content as ViewCell)?.View;
        if (root == null) return null;
        root.BindingContext = item;
        root.Parent = owner;
        return root;
    }

    static (string Text, string Match) Describe(Element e)
    {
        switch (e)
        {
            case Label label:
                var text = label.FormattedText is { } formatted ? string.Concat(formatted.Spans.Select(s => s.Text)) : label.Text;
                // Icon-font glyphs (private use characters) are pictures, not text.
                text = new string((text ?? "").Where(c => c < '\uE000' || c > '\uF8FF').ToArray()).Trim();
                if (text.Length > 0) return (text, text);
                break;
            case Button button:
                return string.IsNullOrEmpty(button.Text) ? Named(e) : ($"[{button.Text}]", button.Text);
            case ImageButton:
                return Named(e);
            case RadioButton radio:
                var content = radio.Content?.ToString();
                return ($"({(radio.IsChecked ? "x" : " ")}) {content}", content);
            case SearchBar or Entry or Editor:
                var input = (InputView)e;
                var shown = string.IsNullOrEmpty(input.Text) ? $"({input.Placeholder})" : $"\"{input.Text}\"";
                return ($"{e.GetType().Name.ToLowerInvariant()}{Name(e)}: {shown}", null);
            case Switch toggle:
                return ($"switch{Name(e)}: {(toggle.IsToggled ? "on" : "off")}", null);
            case CheckBox check:
                return ($"checkbox{Name(e)}: {(check.IsChecked ? "on" : "off")}", null);
            case Picker picker:
                return ($"picker{Name(e)} {picker.Title}: {(picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : picker.SelectedItem)} {{{string.Join(" | ", picker.Items)}}}", null);
            case Slider slider:
                return (string.Create(CultureInfo.InvariantCulture, $"slider{Name(e)}: {slider.Value} ({slider.Minimum}-{slider.Maximum})"), null);
            case ActivityIndicator { IsRunning: true }:
                return ("(loading)", null);
            case RefreshView { IsRefreshing: true }:
                return ("(refreshing)", null);
            case WebView { Source: UrlWebViewSource url }:
                return ($"web: {url.Url}", null);
        }
        if (e.GetType().FullName == "Maui.GoogleMaps.Map")
        {
            var pins = ((IEnumerable)e.GetType().GetProperty("Pins")?.GetValue(e))?.Cast<object>()
                .Select(p => p.GetType().GetProperty("Label")?.GetValue(p)).ToList() ?? [];
            var overlays = ((IEnumerable)e.GetType().GetProperty("GroundOverlays")?.GetValue(e))?.Cast<object>().Count() ?? 0;
            // Where the map looks: the centre and radius of the region last moved to.
            dynamic region = e.GetType().GetProperty("Region")?.GetValue(e);
            var at = region == null ? "" : string.Create(CultureInfo.InvariantCulture,
                $" at {(double)region.Center.Latitude:0.###},{(double)region.Center.Longitude:0.###} radius {(double)region.Radius.Kilometers:0.#} km");
            return ($"map{at}: {pins.Count} pins{(pins.Count > 0 ? " (" + string.Join(", ", pins) + ")" : "")}, {overlays} overlays", null);
        }
        // A tappable view without texts of its own (an icon) shows its accessibility description.
        if (e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && !HasText(view)) return Named(e);
        return default;
    }

    static bool HasText(Element e) =>
        ((IVisualTreeElement)e).GetVisualChildren().OfType<Element>().Any(c => c is Label or Button || HasText(c));

    static (string, string) Named(Element e)
    {
        var name = SemanticProperties.GetDescription(e) ?? e.AutomationId;
        return string.IsNullOrEmpty(name) ? default : ($"[{name}]", name);
    }

    static string Name(Element e) => string.IsNullOrEmpty(e.StyleId) ? "" : " " + e.StyleId;

    /// <summary>Prints entries: outside lists one text a line, a list item's texts joined on one line.</summary>
    public static void Print(StringBuilder sb, List<Shown> shown)
    {
        for (int i = 0; i < shown.Count;)
        {
            var s = shown[i];
            if (s.Item == null)
            {
                sb.Append(' ', 2 * s.Depth).AppendLine(s.Text);
                i++;
                continue;
            }
            var texts = new List<string>();
            for (; i < shown.Count && shown[i].Item == s.Item && shown[i].Depth == s.Depth; i++) texts.Add(shown[i].Text);
            sb.Append(' ', 2 * (s.Depth - 1)).Append("- ").AppendLine(string.Join(" | ", texts));
        }
    }

    /// <summary>The names a view goes by: StyleId, AutomationId, x:Name in its name scope, the page field holding it.</summary>
    public static IEnumerable<string> Names(Element e, Page page)
    {
        if (!string.IsNullOrEmpty(e.StyleId)) yield return e.StyleId;
        if (!string.IsNullOrEmpty(e.AutomationId)) yield return e.AutomationId;
        for (Element scope = e; scope != null; scope = scope.Parent)
        {
            if (NameScope.GetNameScope(scope) is NameScope ns &&
                typeof(NameScope).GetField("_names", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(ns) is IDictionary names)
                foreach (DictionaryEntry entry in names)
                    if (entry.Value == e) yield return (string)entry.Key;
        }
        for (var t = page.GetType(); t != null && t != typeof(Page); t = t.BaseType)
            foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (field.GetValue(page) == e) yield return field.Name;
    }

    /// <summary>Exact (case-insensitive) match first, then contains.</summary>
    public static T Find<T>(IEnumerable<T> candidates, Func<T, IEnumerable<string>> texts, string wanted)
    {
        var all = candidates.ToList();
        wanted = wanted.Trim();
        return all.FirstOrDefault(c => texts(c).Any(t => string.Equals(t?.Trim(), wanted, StringComparison.OrdinalIgnoreCase)))
            ?? all.FirstOrDefault(c => texts(c).Any(t => t != null && t.Contains(wanted, StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>Calls an instance method by name, also a non-public one or an explicit interface implementation.</summary>
    public static object Call(object target, string name, params object[] args)
    {
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .FirstOrDefault(m => (m.Name == name || m.Name.EndsWith("." + name)) && m.GetParameters().Length >= args.Length);
            if (method == null) continue;
            var full = args.Concat(method.GetParameters().Skip(args.Length).Select(p => p.HasDefaultValue ? p.DefaultValue : null)).ToArray();
            return method.Invoke(target, full);
        }
        throw new MissingMethodException(target.GetType().Name, name);
    }
}
