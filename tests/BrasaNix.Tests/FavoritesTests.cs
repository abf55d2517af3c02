/*
 * Tests the favourites feature through the shared phone host, where text commands such as "tap"
 * and "answer" stand in for user gestures. Each test checks both what the screen prints and what
 * the database holds afterwards. Every test empties the Favorite table at the start and again in
 * finally. Tests in the "phone" collection share one app and one store, so leftover rows would
 * change the counts and orders seen by later tests. The helpers seed rows straight into the
 * database, look a row up by its user-defined name, and bring the favourites tab into view so its
 * page model reflects the stored rows.
 */
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.ViewModels;
using Microsoft.Maui.Storage;

namespace BrasaNix.Tests;

[Collection("phone")]
public class FavoritesTests(PhoneFixture phone)
{
    /// <summary>
    /// SingleOrDefault gives null when no row has the name and throws if two rows share it, so each
    /// test keeps its names unique.
    /// </summary>
    static Favorite Stored(string name) => Steps.Db.GetAll<Favorite>().SingleOrDefault(f => f.UserDefinedName == name);

    static void AddFavorite(string name, string placeId, string title, string county, double lat, double lng)
    {
        // PostalTown is set to the title, so a seeded row shows the same text as town and title.
        // The result of AddFavorite is asserted so that a refused insert fails the test here, not
        // at a later count.
        Assert.True(Steps.Db.AddFavorite(new Favorite { UserDefinedName = name, PlaceId = placeId, Title = title, PostalTown = title, County = county, Lat = lat, Lng = lng }));
    }

    FavoritesPageModel ShowFavorites()
    {
        // The list is read when the tab appears.
        Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        Steps.Home(phone.Host, Constants.Routes.FavoritesTab);
        // IsType fails the test if another page is current, and returns the page model so tests
        // can read Items and the sort orders directly.
        return Assert.IsType<FavoritesPageModel>(phone.Host.CurrentPage.BindingContext);
    }

    [Fact]
    public void AFavouriteIsAddedFromTheOverviewRenamedAndRemoved()
    {
        // Starting from an empty table lets the later Assert.Single calls prove that exactly one
        // row came from this flow.
        Steps.Db.RemoveAll<Favorite>();
        try
        {
            Steps.Home(phone.Host, Constants.Routes.OverviewTab);
            // The favourite should point at the overview's current place, so its PlaceId is
            // compared with the stored row below.
            var place = Assert.IsType<OverviewPageModel>(phone.Host.CurrentPage.BindingContext).CurrentPlace;
            Assert.NotNull(place);

            // Tapping add brings up a name prompt. Answering "Hemma" saves the favourite, and the
            // overview then offers the discard button instead.
            var asked = phone.Host.Run("tap " + AppResources.add_favorite);
            Assert.Contains("[prompt] " + AppResources.save_favorite, asked);
            var overview = phone.Host.Run("answer Hemma");
            Assert.Contains("[" + AppResources.discard_favorite + "]", overview);
            var added = Stored("Hemma");
            Assert.Equal(place.PlaceId, added.PlaceId);
            // A favourite added from the overview is expected to have push switched on.
            Assert.True(added.IsPushActive);

            var list = ShowFavorites();
            Assert.Equal("Hemma", Assert.Single(list.Items).UserDefinedName);
            // A non-null current risk shows that the list fetched a forecast for the place.
            Assert.NotNull(list.Items[0].CurrentRisk);

            // The rename must update both the stored row and the list item already loaded, without
            // the tab being shown again.
            phone.Host.Run("tap " + AppResources.favorite_edit_name);
            phone.Host.Run("answer Stugan");
            Assert.Equal("Stugan", Assert.Single(Steps.Db.GetAll<Favorite>()).UserDefinedName);
            Assert.Equal("Stugan", list.Items[0].UserDefinedName);

            // The first removal is cancelled with abort and must leave the row in place. Only the
            // second, confirmed with ok, deletes it, and the emptied list then shows the
            // no-favourites text.
            phone.Host.Run("tap " + AppResources.favorites_remove);
            phone.Host.Run("answer " + AppResources.abort);
            Assert.Single(Steps.Db.GetAll<Favorite>());
            phone.Host.Run("tap " + AppResources.favorites_remove);
            var screen = phone.Host.Run("answer " + AppResources.ok);

            Assert.Empty(Steps.Db.GetAll<Favorite>());
            Assert.Contains(AppResources.favorites_no_favorites_added, screen);
        }
        finally
        {
            Steps.Db.RemoveAll<Favorite>();
        }
    }

    [Fact]
    public void OneFavouriteIsStarredAndPushIsSwitchedPerFavourite()
    {
        Steps.Db.RemoveAll<Favorite>();
        // The ascending order puts Alfa's card before Beta's, which decides which card each tap
        // below reaches first.
        Preferences.Set(Constants.Preferences.FavoriteSortOrder, "ascending");
        try
        {
            AddFavorite("Alfa", "se-goteborg", "Göteborg", "Västra Götalands län", 57.7089, 11.9746);
            AddFavorite("Beta", "se-kiruna", "Kiruna", "Norrbottens län", 67.8558, 20.2253);
            ShowFavorites();

            // The first card's star, then the other card's (the only one still unstarred).
            phone.Host.Run("tap " + AppResources.favorite_deactivate);
            Assert.True(Stored("Alfa").IsStar);
            // Starring Beta unstars Alfa, so only one favourite is starred at a time.
            phone.Host.Run("tap " + AppResources.favorite_deactivate);
            Assert.True(Stored("Beta").IsStar);
            Assert.False(Stored("Alfa").IsStar);
            // Tapping the starred card's activated button removes its star, leaving no favourite
            // starred.
            phone.Host.Run("tap " + AppResources.favorite_activated);
            Assert.False(Stored("Beta").IsStar);

            // The first push button belongs to Alfa. Two taps switch it on and back off, and Beta
            // is still off at the end.
            phone.Host.Run("tap " + AppResources.favorite_push);
            Assert.True(Stored("Alfa").IsPushActive);
            phone.Host.Run("tap " + AppResources.favorite_push);
            Assert.False(Stored("Alfa").IsPushActive);
            Assert.False(Stored("Beta").IsPushActive);
        }
        finally
        {
            Steps.Db.RemoveAll<Favorite>();
            // Removing the preference returns later tests to the default order.
            Preferences.Remove(Constants.Preferences.FavoriteSortOrder);
        }
    }

    /// <summary>
    /// The picker's order is kept as a preference; the starred favourite always comes first. Added in the
    /// order Beta (Kiruna, starred), Gamma (Uppsala), Alfa (Göteborg); the device is in Stockholm.
    /// </summary>
    [Theory]
    [InlineData("ascending", new[] { "Beta", "Alfa", "Gamma" })]
    [InlineData("descending", new[] { "Beta", "Gamma", "Alfa" })]
    [InlineData("addeddatedescending", new[] { "Beta", "Alfa", "Gamma" })]
    [InlineData("addeddateascending", new[] { "Beta", "Gamma", "Alfa" })]
    [InlineData("position", new[] { "Beta", "Gamma", "Alfa" })]
    [InlineData("risklevel", null)]
    public void ThePickedSortOrderOrdersTheListAndIsKept(string sortOrder, string[] expected)
    {
        Steps.Db.RemoveAll<Favorite>();
        // Starts from another order, so that picking this one is a change.
        Preferences.Set(Constants.Preferences.FavoriteSortOrder, sortOrder == "ascending" ? "descending" : "ascending");
        try
        {
            AddFavorite("Beta", "se-kiruna", "Kiruna", "Norrbottens län", 67.8558, 20.2253);
            AddFavorite("Gamma", "se-uppsala", "Uppsala", "Uppsala län", 59.8586, 17.6389);
            AddFavorite("Alfa", "se-goteborg", "Göteborg", "Västra Götalands län", 57.7089, 11.9746);
            // Kiruna is starred after seeding, so Beta heads every expected order.
            Steps.Db.StarFavorite(Steps.Db.GetFavorite("se-kiruna"), true);

            var list = ShowFavorites();
            var title = list.SortOrders.Single(o => o.SortOrder == sortOrder).Title;
            // Tapping the current order's title opens the picker, and tapping the new title picks
            // it.
            phone.Host.Run("tap " + list.SelectedSortOrder.Title);
            phone.Host.Run("tap " + title);

            // The pick is written to preferences under the sort-order key.
            Assert.Equal(sortOrder, Preferences.Get(Constants.Preferences.FavoriteSortOrder, null));
            Assert.Equal(title, list.SelectedSortOrder.Title);
            // For "position", Uppsala lies nearer Stockholm than Göteborg does, so Gamma comes
            // before Alfa. The added-date orders follow the insertion order Gamma then Alfa:
            // newest first gives Alfa, Gamma.
            var names = list.Items.Select(i => i.UserDefinedName).ToList();
            // The risklevel case has no fixed list because the risks come from live forecasts.
            // Instead, Beta must still be first and the rest must run from the highest risk index
            // down.
            if (expected != null)
            {
                Assert.Equal(expected, names);
            }
            else
            {
                Assert.Equal("Beta", names[0]);
                var risks = list.Items.Skip(1).Select(i => i.CurrentRisk.Forecast.RiskIndex).ToList();
                // Comparing the list with its own descending sort lets equal risks appear in
                // either order.
                Assert.Equal(risks.OrderByDescending(r => r), risks);
            }
        }
        finally
        {
            Steps.Db.RemoveAll<Favorite>();
            Preferences.Remove(Constants.Preferences.FavoriteSortOrder);
        }
    }
}
