/*
 * Checks that content fetched and a favourite added in one app start are still there in later
 * starts, by running the phone process twice on one temp data directory and then opening its Realm
 * file with the app's DatabaseService. The test points RealmConfiguration.DefaultConfiguration at
 * that file and restores the app's configuration in finally.
 */
using BrasaNix.Models;
using BrasaNix.Services;
using Realms;

namespace BrasaNix.Tests;

[Collection("phone")]
public class StoreTests
{
    [Fact]
    public void ContentAndAFavouriteAreKeptAcrossARestart()
    {
        var dir = Path.Combine(Path.GetTempPath(), "brasanix-store-" + Guid.NewGuid().ToString("N"));
        var appConfiguration = RealmConfiguration.DefaultConfiguration;
        try
        {
            // The first start adds a favourite named Hemma; the output of the last command, the
            // favourites tab, must list it.
            var first = PhoneProcess.Run(dir, null, "back", "tap Lägg till favorit", "answer Hemma", "tab Favoriter");
            Assert.Contains("- Hemma | Stockholm, Stockholm", first.Split("> ")[^1]);

            // A new start without network shows what the first start fetched.
            var offline = PhoneProcess.Run(dir, new Dictionary<string, string> { ["PHONE_OFFLINE"] = "1" },
                "tab Fakta", "tap Vanliga frågor", "back", "tap Filmer").Split("> ");
            // Started offline, the app opens on the offline shell without the onboarding; [2] is
            // the screen after "tap Vanliga frågor" and [4] the screen after "tap Filmer".
            Assert.StartsWith("tabs: *Ingen anslutning | Fakta | Om", offline[0]);
            Assert.DoesNotContain("OnboardingPage", offline[0]);
            Assert.Contains("- Vad visar kartan för gräsbrandsrisk?", offline[2]);
            Assert.Contains("- Så grillar du säkert", offline[4]);

            // The store of those starts, opened anew through the app's DatabaseService.
            RealmConfiguration.DefaultConfiguration = new RealmConfiguration(Path.Combine(dir, "default.realm"));
            var db = new DatabaseService();
            var favorite = db.GetFavorite("se-stockholm");
            Assert.NotNull(favorite);
            Assert.Equal("Hemma", favorite.UserDefinedName);
            Assert.True(db.PlaceIsFavorite(favorite.Lat, favorite.Lng));
            var faq = db.GetAll<FAQModel>();
            // Exactly five FAQ entries must be stored, each with an answer.
            Assert.Equal(5, faq.Count);
            Assert.All(faq, f => Assert.NotEmpty(f.Answer));
            Assert.All(db.GetAll<HowItsDoneModel>(), h => Assert.NotEmpty(h.MainBody));
        }
        finally
        {
            RealmConfiguration.DefaultConfiguration = appConfiguration;
            try { Directory.Delete(dir, true); } catch (IOException) { }
        }
    }
}
