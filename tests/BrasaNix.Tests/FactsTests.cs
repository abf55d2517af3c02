/*
 * Drives the Facts tab through the phone host's text commands and checks what it prints against
 * the FAQ, how-it's-done and did-you-know records read back through IDatabaseService, so expected
 * lists come from the stored data rather than fixed text. Each test opens the tab, taps or types
 * by visible text, then asserts on the current page type and the printed lines. A finally block
 * returns to the Facts tab, so the shared PhoneFixture starts the next test from the same screen
 * even after a failed assertion.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using BrasaNix.Views;
using HtmlAgilityPack;

namespace BrasaNix.Tests;

[Collection("phone")]
public class FactsTests(PhoneFixture phone)
{
    string ShowFacts() => Steps.Home(phone.Host, Constants.Routes.FactsTab);

    /// <summary>
    /// Strips tags and decodes entities, so "&lt;p&gt;R&amp;amp;D&lt;/p&gt;" gives "R&amp;D", the
    /// plain text a detail page prints.
    /// </summary>
    static string Text(string html)
    {
        var doc = new HtmlDocument();
        doc.LoadHtml(html);
        return HtmlEntity.DeEntitize(doc.DocumentNode.InnerText).Trim();
    }

    [Fact]
    public void FaqListsTheStoredQuestionsByTopicAndADetailShowsItsAnswerAndLinks()
    {
        ShowFacts();
        var stored = ViewModelLocator.Resolve<IDatabaseService>().GetAll<FAQModel>();
        try
        {
            var lines = Steps.Lines(phone.Host.Run("tap " + AppResources.facts_option_faq), "== ");
            Assert.IsType<FAQPage>(phone.Host.CurrentPage);
            // Topics sorted by ContentTag, each as "- topic" followed by its questions in stored
            // order; tags B{q1} and A{q2, q3} give "- A", "- q2", "- q3", "- B", "- q1", and every
            // "- " line must match in order and count.
            var expected = stored.GroupBy(f => f.ContentTag).OrderBy(g => g.Key)
                .SelectMany(g => g.Select(f => "- " + f.Question).Prepend("- " + g.Key));
            Assert.Equal(expected, lines.Where(l => l.StartsWith("- ")));

            // The question whose answer holds a paragraph and a description list with risk levels.
            var faq = stored.First(f => f.Answer.Any(a => a.Contains("data-risk-index")));
            lines = Steps.Lines(phone.Host.Run("tap " + faq.Question), "== ");
            Assert.IsType<FAQDetailPage>(phone.Host.CurrentPage);
            Assert.Equal(faq.Question, lines[0]);
            Assert.Contains(Text(faq.Answer[0]), lines);
            var dl = new HtmlDocument();
            dl.LoadHtml(faq.Answer.First(a => a.StartsWith("<dl")));
            // Each dt gives three strings: its data-risk-index (empty when absent), its text and
            // the text of the node after it. Joined by newlines, they must appear as consecutive
            // printed lines.
            var terms = dl.DocumentNode.SelectNodes("//dt").Select(dt => new[]
            {
                dt.GetAttributeValue("data-risk-index", ""), dt.InnerText, dt.NextSibling.InnerText
            });
            Assert.Contains(string.Join("\n", terms.SelectMany(t => t)), string.Join("\n", lines));

            var link = faq.LinkList.First();
            Assert.Contains(link.Text, lines);
            // Opening a link is seen only as a printed "[open]" line with its Href.
            Assert.Contains("[open] " + link.Href, Steps.Printed(phone.Host, "tap " + link.Text));
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.FactsTab);
        }
    }

    [Fact]
    public void IfItsAFireShowsWhatToDoAndTheCallItemDials112()
    {
        ShowFacts();
        try
        {
            // The call item is tapped on the Facts page itself, before any detail page is opened.
            Assert.Contains("[call] 112", Steps.Printed(phone.Host, "tap " + AppResources.how_its_done_ring_112));

            var lines = Steps.Lines(phone.Host.Run("tap " + AppResources.how_its_done_if_its_fire), "== ");
            Assert.IsType<HowItsDoneDetailPage>(phone.Host.CurrentPage);
            var stored = ViewModelLocator.Resolve<IDatabaseService>().GetAll<HowItsDoneModel>().Single(h => h.Title == AppResources.how_its_done_if_its_fire);
            Assert.Equal(stored.Title, lines[0]);
            // Its numbered steps, as 1., 2., ... before each step's text.
            var ol = stored.MainBody.First(b => b.StartsWith("<ol"));
            // Step i is expected as "i+1." on one line and its trimmed text on the next, so steps
            // "Ring" and "Leave" must print as the consecutive lines "1.", "Ring", "2.", "Leave".
            var steps = HtmlHelper.GetOlChildNodes(ol).Select((s, i) => $"{i + 1}.\n{s.Text.Trim()}");
            Assert.Contains(string.Join("\n", steps), string.Join("\n", lines));
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.FactsTab);
        }
    }

    [Theory]
    [InlineData("glöd")]
    [InlineData("  GLÖD ")]
    public void SearchListsMatchingFactsByKindAndAResultOpensItsDetail(string query)
    {
        ShowFacts();
        var db = ViewModelLocator.Resolve<IDatabaseService>();
        // The word is trimmed and matched case-insensitively, so "  GLÖD " expects the same
        // results as "glöd"; a null text counts as no match.
        var word = query.Trim();
        bool Has(string text) => text?.Contains(word, StringComparison.OrdinalIgnoreCase) == true;
        try
        {
            phone.Host.Run("tap " + AppResources.facts_search_header);
            var lines = Steps.Lines(phone.Host.Run("type SearchField " + query), "== ").ToList();
            Assert.IsType<SearchFactsPage>(phone.Host.CurrentPage);

            var faqs = db.GetAll<FAQModel>().Where(f => Has(f.Title) || Has(f.Question) || f.Answer.Any(Has)).Select(f => f.Title).ToList();
            var didYouKnow = db.GetAll<DidYouKnowModel>().Where(d => Has(d.Title) || d.MainBody.Any(Has)).Select(d => d.Title).ToList();
            Assert.NotEmpty(faqs);
            Assert.NotEmpty(didYouKnow);
            var faqAt = lines.IndexOf("- " + AppResources.facts_option_faq);
            var dykAt = lines.IndexOf("- " + AppResources.facts_option_did_you_know);
            // The titles of each kind must follow its heading line directly, in stored order.
            Assert.Equal(faqs.Select(t => "- " + t), lines.Skip(faqAt + 1).Take(faqs.Count));
            Assert.Equal(didYouKnow.Select(t => "- " + t), lines.Skip(dykAt + 1).Take(didYouKnow.Count));
            Assert.DoesNotContain(AppResources.facts_no_search_result_title, lines);

            lines = Steps.Lines(phone.Host.Run("tap " + didYouKnow[0]), "== ").ToList();
            Assert.IsType<DidYouKnowDetailPage>(phone.Host.CurrentPage);
            Assert.Equal(didYouKnow[0], lines[0]);
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.FactsTab);
        }
    }

    [Fact]
    public void SearchWithoutMatchesSaysSo()
    {
        ShowFacts();
        try
        {
            phone.Host.Run("tap " + AppResources.facts_search_header);
            // A matching search runs first, so the no-results message must replace a list that was
            // already shown.
            phone.Host.Run("type SearchField glöd");
            var lines = Steps.Lines(phone.Host.Run("type SearchField xyzzy"), "== ");

            Assert.Contains(AppResources.facts_no_search_result_title, lines);
            // Neither kind headings nor titles may remain.
            Assert.DoesNotContain(lines, l => l.StartsWith("- "));
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.FactsTab);
        }
    }
}
