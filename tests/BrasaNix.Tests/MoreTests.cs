/*
 * Tests the More tab and its about, about-app, contact and feedback pages through the shared phone
 * host. The checks rely on the markers the host prints: "[open]" for a link, "[email]" for a
 * composed mail, "[alert]" and "[toast]" for messages. Most tests start with "back" to leave any
 * page an earlier test left open, and return to the More tab in finally. CopyData copies the
 * fixture's data folder, subfolders included, into a new temporary folder.
 */
using BrasaNix.Helpers;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using BrasaNix.Views;
using Microsoft.Maui.ApplicationModel;

namespace BrasaNix.Tests;

/// <summary>The More tab: about, the about-app links, contact and feedback (issue 15).</summary>
[Collection("phone")]
public class MoreTests(PhoneFixture phone)
{
    /// <summary>A copy of the shared app's data folder, to start the phone anew on what it has stored.</summary>
    internal static string CopyData(PhoneFixture phone)
    {
        // A GUID in "N" form (no dashes) gives each copy its own new folder.
        var copy = Path.Combine(Path.GetTempPath(), "brasanix-copy-" + Guid.NewGuid().ToString("N"));
        foreach (var file in Directory.GetFiles(phone.DataDir, "*", SearchOption.AllDirectories))
        {
            // Relative paths keep the subfolder layout. CreateDirectory makes any missing folders
            // and does nothing when they already exist.
            var target = Path.Combine(copy, Path.GetRelativePath(phone.DataDir, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        return copy;
    }

    [Fact]
    public void MoreTabOpensAboutWithTheVersionAndItsLink()
    {
        phone.Host.Run("back");
        var screen = Steps.Home(phone.Host, Constants.Routes.MoreTab);
        Assert.Contains("== MoreTabPage", screen);
        Assert.Contains("Om appen", screen);
        Assert.Contains("Inställningar", screen);
        try
        {
            // "Om appen" names both the More row and a row on the about-app tab. The first tap
            // opens AboutTabPage and the second opens AboutPage.
            screen = phone.Host.Run("tap Om appen");
            Assert.Contains("== AboutTabPage", screen);

            screen = phone.Host.Run("tap Om appen");
            Assert.IsType<AboutPage>(phone.Host.CurrentPage);
            // The expected line is built from VersionTracking's current version and build.
            Assert.Contains($"Version: {VersionTracking.CurrentVersion} ({VersionTracking.CurrentBuild})", screen);

            var said = Steps.Printed(phone.Host, "tap " + AppResources.more_about_app_link_text);
            Assert.Contains("[open] " + AppResources.more_about_app_link, said);
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.MoreTab);
        }
    }

    /// <summary>The about-app tab's link rows each open their own address.</summary>
    [Theory]
    [InlineData("Tillgänglighet", "https://www.selrozo.se/tillganglighetbrandriskapp")]
    [InlineData("Integritetspolicy", "https://www.selrozo.se/sv/om-selrozo/informationskanaler/appar/integritetspolicy-for-appar/")]
    [InlineData("Våra andra appar", "https://play.google.com/store/apps/developer?id=Example+Developer&gl=SE")]
    public void AboutAppLinksOpenTheirPages(string row, string address)
    {
        phone.Host.Run("back");
        Steps.Home(phone.Host, Constants.Routes.MoreTab);
        try
        {
            phone.Host.Run("tap Om appen");

            var said = Steps.Printed(phone.Host, "tap " + row);

            Assert.Contains("[open] " + address, said);
            Assert.IsType<AboutTabPage>(phone.Host.CurrentPage);
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.MoreTab);
        }
    }

    [Fact]
    public void ALinkThatNoAppOpensShowsTheBrokenLinkAlert()
    {
        Task opening = null;
        // No app opens an ftp address, so the broken-link alert appears and "answer OK" dismisses
        // it. The returned task must then finish within five seconds.
        var said = Steps.Printed(phone.Host, "answer OK",
            () => opening = ViewModelLocator.Resolve<IExternalInteractionService>().OpenURI("ftp://ftp.example.org/karta.pdf"));

        Assert.Contains("[alert] Bruten länk: Det gick inte att öppna länken [OK]", said);
        Assert.True(opening.Wait(TimeSpan.FromSeconds(5)));
    }

    [Fact]
    public void ContactComposesAnEmailAndFeedbackRefusesAnEmptyMessage()
    {
        phone.Host.Run("back");
        Steps.Home(phone.Host, Constants.Routes.MoreTab);
        try
        {
            phone.Host.Run("tap Om appen");
            phone.Host.Run("tap Kontakt");
            var said = Steps.Printed(phone.Host, "tap " + AppResources.brasanix_email);
            Assert.Contains("[email] " + AppResources.brasanix_email, said);

            var screen = phone.Host.Run("tap Skicka synpunkter");
            Assert.Contains("== FeedbackPage", screen);
            // The empty-form message stays hidden until a send is tried.
            Assert.DoesNotContain(AppResources.Feedback_empty_form, screen);

            // Sending an empty form shows the message, raises no toast and stays on the feedback
            // page.
            screen = Steps.Printed(phone.Host, "tap Skicka");
            Assert.Contains(AppResources.Feedback_empty_form, screen);
            Assert.DoesNotContain("[toast]", screen);
            Assert.IsType<FeedbackPage>(phone.Host.CurrentPage);

            phone.Host.Run("type " + AppResources.Feedback_placeholder + " Kartan är jättebra!");
            said = Steps.Printed(phone.Host, "tap Skicka");
            Assert.Contains("[toast] " + AppResources.Feedback_sent_success, said);
            Assert.DoesNotContain(AppResources.Feedback_empty_form, said);
            // After a successful send the page closes by itself, so the test polls up to 40 times,
            // 100 ms apart, before checking that the contact page is current.
            for (var wait = 0; wait < 40 && phone.Host.CurrentPage is FeedbackPage; wait++) Thread.Sleep(100);
            Assert.IsType<ContactPage>(phone.Host.CurrentPage);
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.MoreTab);
        }
    }
}
