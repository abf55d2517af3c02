using System.Text.RegularExpressions;
using BrasaNix.Helpers;
using HtmlAgilityPack;

namespace BrasaNix.Controls;

/// <summary>
/// A label showing an HTML fragment's text: b/strong parts bold, br as a line break, each further
/// paragraph on a new line.
/// </summary>
public class HtmlLabel : Label
{
    public static readonly BindableProperty HtmlProperty = BindableProperty.Create(nameof(Html), typeof(string), typeof(HtmlLabel),
        propertyChanged: (bindable, _, _) => ((HtmlLabel)bindable).Render());

    public string Html
    {
        get => (string)GetValue(HtmlProperty);
        set => SetValue(HtmlProperty, value);
    }

    void Render()
    {
        var parts = HtmlHelper.ToHtmlTextModels(Html) ?? [];
        var text = new FormattedString();
        foreach (var part in parts)
        {
            if (part.NodeType == "br")
            {
                text.Spans.Add(new Span { Text = part.Text });
                continue;
            }
            // White space as a browser shows it: runs of it as one space, none around paragraphs.
            var partText = Regex.Replace(HtmlEntity.DeEntitize(part.Text ?? ""), @"\s+", " ");
            if (string.IsNullOrWhiteSpace(partText))
                continue;
            if (part.NodeType == "p")
                partText = (text.Spans.Count > 0 ? Environment.NewLine : "") + partText.Trim();
            text.Spans.Add(new Span { Text = partText, FontAttributes = part.IsBold ? FontAttributes.Bold : FontAttributes.None });
        }
        FormattedText = text;
    }
}
