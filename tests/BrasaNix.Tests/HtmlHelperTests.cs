/*
 * Tests HtmlHelper, which tells fact bodies apart as bullet, numbered or description lists and
 * breaks them into items or text parts. Each case feeds a literal fragment and compares the
 * result. Null, empty or non-list input is checked to give false or null rather than an exception.
 */
using BrasaNix.Helpers;
using BrasaNix.Models.Enums;

namespace BrasaNix.Tests;

/// <summary>How fact bodies (HTML fragments) are told apart and taken apart for the Html* views.</summary>
public class HtmlHelperTests
{
    [Theory]
    [InlineData("<ul><li>a</li></ul>", true, false, false, "")]
    [InlineData("<ol><li>a</li></ol>", false, true, false, "")]
    [InlineData("<dl><dt data-risk-index=\"2\">a</dt><dd>b</dd></dl>", false, false, true, "data-risk-index")]
    [InlineData("<dl><dt>a</dt><dd>b</dd></dl>", false, false, true, null)]
    [InlineData("<p>text</p>", false, false, false, "")]
    // Only top-level lists count: a list inside a paragraph is body text.
    [InlineData("<div><ul><li>a</li></ul></div>", false, false, false, "")]
    [InlineData(null, false, false, false, "")]
    public void AFragmentIsAListOnlyWhenItsTopLevelIsOne(string html, bool ul, bool ol, bool dl, string dataType)
    {
        Assert.Equal(ul, HtmlHelper.IsUl(html));
        Assert.Equal(ol, HtmlHelper.IsOl(html));
        // IsDl returns a pair: whether the top level is a dl, and the data attribute found on its
        // terms. That attribute is an empty string for non-dl input but null for a dl whose terms
        // carry none.
        Assert.Equal((dl, dataType), HtmlHelper.IsDl(html));
    }

    [Fact]
    public void ListItemsAreTheTopLevelListsItemsAndOrderedOnesAreNumbered()
    {
        var ul = HtmlHelper.GetUlChildNodes("<ul>\n<li>Vatten</li>\n<li>Hink &amp; spade</li>\n</ul>").ToList();
        // Whitespace text between items is dropped, and entities such as &amp; stay encoded.
        Assert.Equal(["Vatten", "Hink &amp; spade"], ul.Select(i => i.Text));

        var ol = HtmlHelper.GetOlChildNodes("<ol><li>Ring 112.</li><li>Berätta var du är.</li><li>Gå i säkerhet.</li></ol>").ToList();
        // Numbers come from position, starting at 1 and followed by a period.
        Assert.Equal(["1.", "2.", "3."], ol.Select(i => i.Number));
        Assert.Equal(["Ring 112.", "Berätta var du är.", "Gå i säkerhet."], ol.Select(i => i.Text));

        Assert.Null(HtmlHelper.GetUlChildNodes("<p>no list</p>"));
        Assert.Null(HtmlHelper.GetOlChildNodes(""));
    }

    [Theory]
    [InlineData(DescriptionListDataType.RiskIndex, new object[] { 1, 5, 0 })]
    [InlineData(DescriptionListDataType.None, new object[] { null, null, null })]
    public void DescriptionTermsArePairedWithTheirDescriptions(DescriptionListDataType type, object[] data)
    {
        const string html = "<dl><dt data-risk-index=\"1\">Liten</dt><dd>Svårt att sprida sig.</dd>"
            + "<dt data-risk-index=\"5\">Stor</dt><dd>Sprider sig snabbt.</dd>"
            + "<dt data-risk-index=\"x\">Okänd</dt><dd>Ingen uppgift.</dd></dl>";

        var items = HtmlHelper.GetDlChildNodes(html, type).ToList();

        Assert.Equal(["Liten", "Stor", "Okänd"], items.Select(i => i.Title));
        Assert.Equal(["Svårt att sprida sig.", "Sprider sig snabbt.", "Ingen uppgift."], items.Select(i => i.Text));
        // With RiskIndex, each term's data-risk-index is read as an int, and "x", which does not
        // parse, becomes 0. With None, no data is read at all.
        Assert.Equal(data, items.Select(i => i.Data));
    }

    [Theory]
    [InlineData("<dl><dt>a</dt><dd>1</dd><dt>b</dt></dl>")]
    [InlineData("<p>no list</p>")]
    [InlineData("")]
    public void AnUnevenOrMissingDescriptionListGivesNothing(string html)
    {
        // A term without its description makes the whole result null, not a shorter list.
        Assert.Null(HtmlHelper.GetDlChildNodes(html, DescriptionListDataType.None));
    }

    [Fact]
    public void TextPartsAreTheTopLevelNodesWithBoldAndLineBreaksMarked()
    {
        var parts = HtmlHelper.ToHtmlTextModels("<p>Elda <b>inte</b> nu.</p><strong>Viktigt</strong><br>Slut");

        // Only top-level nodes become parts: the b inside the p stays within its text, strong
        // marks a part bold, and br becomes a newline.
        Assert.Equal(["p", "strong", "br", "#text"], parts.Select(p => p.NodeType));
        Assert.Equal(["Elda inte nu.", "Viktigt", Environment.NewLine, "Slut"], parts.Select(p => p.Text));
        Assert.Equal([false, true, false, false], parts.Select(p => p.IsBold));
        Assert.Null(HtmlHelper.ToHtmlTextModels(null));
    }
}
