/*
 * Parses small HTML fragments with HtmlAgilityPack and turns their nodes into model objects for
 * display. Each method loads the string into a new HtmlDocument and looks only at the document
 * node's direct children, so a list wrapped in another element, such as a div, is not found. The
 * Is* methods tell which kind of list a fragment holds. IsDl also returns the data attribute name
 * on the first term, while GetDlChildNodes takes the data type as a separate argument. Null or
 * empty input and parse exceptions give false or null instead of throwing.
 */
using BrasaNix.Models;
using BrasaNix.Models.Enums;
using HtmlAgilityPack;

namespace BrasaNix.Helpers;

public static class HtmlHelper
{
    /// <summary>
    /// True only when a top-level child is a ul element, so
    /// "&lt;ul&gt;&lt;li&gt;a&lt;/li&gt;&lt;/ul&gt;" passes but
    /// "&lt;p&gt;&lt;ul&gt;…&lt;/ul&gt;&lt;/p&gt;" does not.
    /// </summary>
    public static bool IsUl(string html)
    {
        if (html == null || string.IsNullOrEmpty(html))
        {
            return false;
        }
        try
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc?.LoadHtml(html);

            if (htmlDoc.DocumentNode.ChildNodes.Any(x => x.Name == "ul"))
            {
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    public static bool IsOl(string html)
    {
        if (html == null || string.IsNullOrEmpty(html))
        {
            return false;
        }
        try
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc?.LoadHtml(html);

            if (htmlDoc.DocumentNode.ChildNodes.Any(x => x.Name == "ol"))
            {
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns the name of the first data- attribute on the first dt element. For example,
    /// `&lt;dl&gt;&lt;dt data-risk-index="3"&gt;` gives (true, "data-risk-index"). A dl whose first
    /// dt has no data attribute gives (true, null).
    /// </summary>
    public static (bool IsDl, string DataType) IsDl(string html)
    {
        if (html == null || string.IsNullOrEmpty(html))
        {
            return (false, "");
        }
        try
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc?.LoadHtml(html);

            if (htmlDoc.DocumentNode.ChildNodes.Any(x => x.Name == "dl"))
            {
                var dl = htmlDoc.DocumentNode.ChildNodes
                    .FirstOrDefault(x => x.Name == "dl");
                // GetDataAttributes yields only data- attributes, and the null-conditional chain
                // makes a missing dt or attribute end in null instead of an exception.
                var dataType = dl?.ChildNodes?.FirstOrDefault(x => x.Name == "dt")?.GetDataAttributes()?.FirstOrDefault(x => x.Name.StartsWith("data-"))?.Name;
                return (true, dataType);
            }
            return (false, "");
        }
        catch (Exception ex)
        {
            return (false, "");
        }
    }

    /// <summary>
    /// Each li element directly under the first top-level ul becomes one item holding its plain
    /// inner text. Nested markup is flattened into that text.
    /// </summary>
    public static IEnumerable<HtmlUlItemModel> GetUlChildNodes(string html)
    {
        if (html == null || string.IsNullOrEmpty(html))
        {
            return null;
        }
        try
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc?.LoadHtml(html);

            if (htmlDoc.DocumentNode.ChildNodes.Any(x => x.Name == "ul"))
            {
                var listItems = htmlDoc.DocumentNode.ChildNodes
                    .FirstOrDefault(x => x.Name == "ul").ChildNodes.Where(x => x.Name == "li");
                return listItems.Select(x => new HtmlUlItemModel
                {
                    NodeType = x.Name,
                    Text = x.InnerText
                });
            }

            return null;
        }
        catch (Exception ex)
        {
            return null;
        }
    }

    public static IEnumerable<HtmlOlItemModel> GetOlChildNodes(string html)
    {
        if (html == null || string.IsNullOrEmpty(html))
        {
            return null;
        }
        try
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc?.LoadHtml(html);

            if (htmlDoc.DocumentNode.ChildNodes.Any(x => x.Name == "ol"))
            {
                var listItems = htmlDoc.DocumentNode.ChildNodes
                    .FirstOrDefault(x => x.Name == "ol").ChildNodes.Where(x => x.Name == "li");
                // Each item's number is its 1-based position among the li elements, so the third
                // li gets "3.".
                return listItems.Select(x => new HtmlOlItemModel
                {
                    NodeType = x.Name,
                    Number = $"{listItems.ToList().FindIndex(item => item.Equals(x)) + 1}.",
                    Text = x.InnerText
                });
            }

            return null;
        }
        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Pairs each dt with the dd at the same position among the dt and dd elements of the first
    /// top-level dl. The result is null when there is no dl or the counts differ.
    /// </summary>
    public static IEnumerable<HtmlDlItemModel> GetDlChildNodes(string html, DescriptionListDataType dataType)
    {
        if (html == null || string.IsNullOrEmpty(html))
        {
            return null;
        }
        try
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc?.LoadHtml(html);

            if (htmlDoc.DocumentNode.ChildNodes.Any(x => x.Name == "dl"))
            {
                var dts = htmlDoc.DocumentNode.ChildNodes
                    .FirstOrDefault(x => x.Name == "dl").ChildNodes.Where(x => x.Name == "dt");
                var dds = htmlDoc.DocumentNode.ChildNodes
                    .FirstOrDefault(x => x.Name == "dl").ChildNodes.Where(x => x.Name == "dd");

                // Pairing by position needs equal counts, otherwise ElementAt would run past the
                // dd list.
                if (dts.Count() != dds.Count())
                {
                    return null;
                }

                // Only RiskIndex lists carry a value. It is read from the dt's data-risk-index
                // attribute as an int, with 0 when the attribute is missing.
                if (dataType == DescriptionListDataType.RiskIndex)
                {
                    return dts.Select(x => new HtmlDlItemModel
                    {
                        NodeType = x.Name,
                        Title = x.InnerText,
                        Data = x.GetAttributeValue("data-risk-index", 0),
                        Text = dds.ElementAt(dts.ToList().FindIndex(item => item.Equals(x))).InnerText
                    });
                }

                // For every other data type, Data stays null.
                return dts.Select(x => new HtmlDlItemModel
                {
                    NodeType = x.Name,
                    Title = x.InnerText,
                    Data = null,
                    Text = dds.ElementAt(dts.ToList().FindIndex(item => item.Equals(x))).InnerText
                });
            }

            return null;
        }
        catch (Exception ex)
        {
            return null;
        }
    }

    /// <summary>
    /// Produces one model per top-level node, including text nodes, which HtmlAgilityPack names
    /// "#text". Bold is detected only on the node itself, so a b tag nested inside a span is not
    /// marked bold.
    /// </summary>
    public static List<HtmlTextModel> ToHtmlTextModels(string html)
    {
        if (html == null || string.IsNullOrEmpty(html))
        {
            return null;
        }
        try
        {
            var htmlDoc = new HtmlDocument();
            htmlDoc?.LoadHtml(html);
            var res = new List<HtmlTextModel>();
            foreach (var node in htmlDoc.DocumentNode.ChildNodes)
            {
                var isBold = (node.Name == "b" || node.Name == "strong");
                // A br has no inner text, so it is mapped to a line break to keep the visual
                // break.
                var nodeText = node.Name == "br" ? Environment.NewLine : node.InnerText;
                res.Add(new HtmlTextModel
                {
                    NodeType = node.Name,
                    IsBold = isBold,
                    Text = nodeText
                });
            }
            return res;
        }
        catch (Exception ex)
        {
            return null;
        }
    }
}
