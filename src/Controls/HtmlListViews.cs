/*
 * Turns HTML list fragments into layouts. Whenever a bound property changes, each view parses its
 * Html with HtmlHelper and replaces Content with a freshly built stack, so nothing from the
 * previous render is kept. The shared HtmlViews helpers build the rows: they decode entities, trim
 * text and give every label the Gray_OpenSans_17 style. A null parse result renders an empty
 * stack.
 */
using BrasaNix.Helpers;
using BrasaNix.Models.Enums;
using HtmlAgilityPack;

namespace BrasaNix.Controls;

/// <summary>
/// An HTML &lt;ul&gt; fragment as one bulleted label per list item.
/// </summary>
public class HTMLUnorderedListView : ContentView
{
    public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(HTMLUnorderedListView),
        propertyChanged: (bindable, _, _) => ((HTMLUnorderedListView)bindable).Render());

    public string Html
    {
        get => (string)GetValue(HtmlProperty);
        set => SetValue(HtmlProperty, value);
    }

    void Render()
    {
        var layout = new VerticalStackLayout { Spacing = 5 };
        // A null result from the parser becomes an empty sequence, leaving an empty layout.
        foreach (var item in HtmlHelper.GetUlChildNodes(Html) ?? [])
            layout.Children.Add(HtmlViews.ItemRow("\u2022", item.Text));
        Content = layout;
    }
}

/// <summary>
/// An HTML &lt;ol&gt; fragment as one numbered label per list item.
/// </summary>
public class HtmlOrderedListView : ContentView
{
    public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(HtmlOrderedListView),
        propertyChanged: (bindable, _, _) => ((HtmlOrderedListView)bindable).Render());

    public string Html
    {
        get => (string)GetValue(HtmlProperty);
        set => SetValue(HtmlProperty, value);
    }

    void Render()
    {
        var layout = new VerticalStackLayout { Spacing = 5 };
        // The number comes from the parser as text and is shown as given.
        foreach (var item in HtmlHelper.GetOlChildNodes(Html) ?? [])
            layout.Children.Add(HtmlViews.ItemRow(item.Number, item.Text));
        Content = layout;
    }
}

/// <summary>
/// An HTML &lt;dl&gt; fragment: each dt as a bold label with its dd under it. With DataType
/// RiskIndex each dt also gets the numbered flame of its data-risk-index.
/// </summary>
public class HtmlDescriptionListView : ContentView
{
    public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(HtmlDescriptionListView),
        propertyChanged: (bindable, _, _) => ((HtmlDescriptionListView)bindable).Render());

    /// <summary>
    /// A change of DataType also re-renders, because the parser's output depends on it. Setting
    /// both properties renders twice, and the first render uses whichever value was set first.
    /// </summary>
    public static readonly BindableProperty DataTypeProperty = BindableProperty.Create(nameof(DataType), typeof(DescriptionListDataType), typeof(HtmlDescriptionListView), DescriptionListDataType.None,
        propertyChanged: (bindable, _, _) => ((HtmlDescriptionListView)bindable).Render());

    public string Html
    {
        get => (string)GetValue(HtmlProperty);
        set => SetValue(HtmlProperty, value);
    }

    public DescriptionListDataType DataType
    {
        get => (DescriptionListDataType)GetValue(DataTypeProperty);
        set => SetValue(DataTypeProperty, value);
    }

    void Render()
    {
        var layout = new VerticalStackLayout { Spacing = 10 };
        // DataType is passed to the parser so it can attach a risk index to each item as Data.
        foreach (var item in HtmlHelper.GetDlChildNodes(Html, DataType) ?? [])
        {
            var title = HtmlViews.TextLabel(item.Title);
            title.FontAttributes = FontAttributes.Bold;
            View header = title;
            // Only an int in Data adds a flame; every other item keeps the bold label alone as its
            // header.
            if (item.Data is int riskIndex)
            {
                // The Auto column is as wide as the flame, and the star column gives the title the
                // rest of the row.
                var row = new Grid { ColumnDefinitions = { new ColumnDefinition(GridLength.Auto), new ColumnDefinition(GridLength.Star) } };
                row.Add(new SmallNumberedFlameView { RiskLevel = riskIndex }, 0);
                // Centering lines the title up with the middle of the flame beside it.
                title.VerticalTextAlignment = TextAlignment.Center;
                row.Add(title, 1);
                header = row;
            }
            // The header sits above its dd text in its own stack, so each dt and dd pair stays
            // together.
            layout.Children.Add(new VerticalStackLayout { Children = { header, HtmlViews.TextLabel(item.Text) } });
        }
        Content = layout;
    }
}

static class HtmlViews
{
    /// <summary>
    /// Inner text as shown: entities decoded (&amp;auml; gives ä) and outer white space removed.
    /// </summary>
    internal static string Plain(string text) => HtmlEntity.DeEntitize(text ?? "").Trim();

    internal static Label TextLabel(string text)
    {
        var label = new Label { Text = Plain(text) };
        // A dynamic resource looks the style up by key and follows it if that resource is
        // replaced.
        label.SetDynamicResource(VisualElement.StyleProperty, "Gray_OpenSans_17");
        return label;
    }

    internal static Grid ItemRow(string marker, string text)
    {
        // The fixed 25-unit marker column keeps every row's text aligned whatever the marker's
        // width, for example "1" against "10".
        var row = new Grid { ColumnDefinitions = { new ColumnDefinition(new GridLength(25)), new ColumnDefinition(GridLength.Star) } };
        // The marker also goes through TextLabel, so it is decoded, trimmed and styled like the
        // text.
        row.Add(TextLabel(marker), 0);
        row.Add(TextLabel(text), 1);
        return row;
    }
}
