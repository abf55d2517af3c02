/*
 * Drives the search page through the host's text commands and checks what it lists: places for
 * typed text, the overview after picking a place, only the last of two quick searches, and the
 * recent searches capped at five. Item adds the "- " prefix the host prints before list entries,
 * so expected values match screen lines exactly. Tests start from the overview tab through
 * Steps.Home and go back or home in finally, so the shared phone is left on the overview.
 */
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using BrasaNix.ViewModels;

namespace BrasaNix.Tests;

[Collection("phone")]
public class SearchTests(PhoneFixture phone)
{
    static string Item(string text) => "- " + text;

    [Fact]
    public void PickingASearchedPlaceShowsItOnTheOverviewAndAddsItToTheRecentSearches()
    {
        // Picking a result replaces the selected place, so it is saved here and put back in
        // finally.
        var before = ModelLocator.SelectedPlaceModel;
        Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        try
        {
            phone.Host.Run("tap " + AppResources.search_btn_placeholder);
            var results = phone.Host.Run("type " + AppResources.search_label + " Upp");
            Assert.Contains(Item("Uppsala"), results.Split('\n').Select(l => l.Trim()));

            var overview = phone.Host.Run("tap Uppsala");

            Assert.IsType<Views.OverviewPage>(phone.Host.CurrentPage);
            Assert.Contains("Uppsala, Uppsala", overview);
            Assert.Contains("Uppsala län", overview);
            // The newest recent search comes first, so the place just picked must head the stored
            // list.
            Assert.Equal("se-uppsala", Steps.Db.GetRecentSearches().First().PlaceId);
        }
        finally
        {
            ModelLocator.SelectedPlaceModel = before;
            // The preference is reset to false so later tests do not start from whatever value the
            // pick left.
            Preferences.Set(Constants.Preferences.GoToSearchedMapPosition, false);
            Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        }
    }

    /// <summary>Fewer than 3 letters leave the idle lists, 3 or more list the places starting so, and no match says so.</summary>
    [Theory]
    [InlineData("Ki", new string[0], false)]
    [InlineData("Kir", new[] { "Kiruna" }, false)]
    [InlineData("Upp", new[] { "Uppsala" }, false)]
    [InlineData("Xyzzy", new string[0], true)]
    public void TheSearchListsWhatTheTypedTextAsksFor(string typed, string[] places, bool nothingFound)
    {
        Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        phone.Host.Run("tap " + AppResources.search_btn_placeholder);
        try
        {
            var screen = phone.Host.Run("type " + AppResources.search_label + " " + typed);
            var lines = screen.Split('\n').Select(l => l.Trim()).ToList();

            // The idle "my map" list shows only when no place is listed and it is not the
            // no-result case: "Ki" expects it, "Kir" and "Xyzzy" do not.
            Assert.Equal(places.Length == 0 && !nothingFound, lines.Contains(Item(AppResources.search_my_map_title)));
            Assert.Equal(places.Length > 0, lines.Contains(Item(AppResources.search_results)));
            // Steps.Lines reads the entries under the results heading; they must equal the
            // expected places exactly and in order.
            Assert.Equal(places.Select(Item), Steps.Lines(screen, Item(AppResources.search_results)));
            Assert.Equal(nothingFound, lines.Contains(AppResources.search_no_results_title));
        }
        finally
        {
            phone.Host.Run("back");
        }
    }

    [Fact]
    public void OnlyTheLatestOfSearchesSentTogetherIsListed()
    {
        Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        phone.Host.Run("tap " + AppResources.search_btn_placeholder);
        try
        {
            var search = Assert.IsType<SearchPageModel>(phone.Host.CurrentPage.BindingContext);
            // Both searches run inside one Steps.Printed call before the screen is shown, so the
            // "Upp" search is still pending when "Kir" starts and the model must keep only the
            // later one.
            var screen = Steps.Printed(phone.Host, "show", () =>
            {
                search.OnSearchCommand.Execute("Upp");
                search.OnSearchCommand.Execute("Kir");
            });

            Assert.Single(search.Items);
            Assert.Equal([Item("Kiruna")], Steps.Lines(screen, Item(AppResources.search_results)));
            // A cleared IsLoading shows the superseded search left no loading state behind.
            Assert.False(search.IsLoading);
        }
        finally
        {
            phone.Host.Run("back");
        }
    }

    [Fact]
    public void RecentSearchesKeepTheFiveNewestNewestFirst()
    {
        var recent = ViewModelLocator.Resolve<IRecentSearchService>();
        // Stored recent searches are cleared so the seven additions below alone decide the list.
        Steps.Db.RemoveAll<RecentSearch>();
        foreach (var (name, id) in new[] { ("Uppsala", "se-uppsala"), ("Kiruna", "se-kiruna"), ("Umeå", "se-umea"), ("Malmö", "se-malmo"), ("Göteborg", "se-goteborg"), ("Kiruna", "se-kiruna"), ("Visby", "se-visby") })
            Assert.NotNull(recent.AddToRecentSearch(new Place(name + ", Sverige", id)).Result);

        Steps.Home(phone.Host, Constants.Routes.OverviewTab);
        // The recent searches are read from the screen shown as the search page opens; "back" then
        // leaves the page.
        var screen = phone.Host.Run("tap " + AppResources.search_btn_placeholder);
        phone.Host.Run("back");

        // Kiruna again is not added twice; Visby, the sixth place, pushes out Uppsala, the oldest.
        Assert.Equal(new[] { "Visby", "Göteborg", "Malmö", "Umeå", "Kiruna" }.Select(Item), Steps.Lines(screen, Item(AppResources.search_recent_searches)));
    }
}
