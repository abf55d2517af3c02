/*
 * Tests the map tab through the shared phone host. The tests cover the risk overlay per day and
 * layer, the limits of the day buttons, forecasts for tapped points and favourite pins, moving to
 * a searched place, and the layer explanations. Overlay reads the one ground overlay's tag and
 * image bytes and compares the bytes with what Api.Overlay gives for that layer name and day.
 * Where the app acts from a background task, the tests poll with short sleeps and "show" until the
 * expected state appears or a cap is reached. Each finally leaves the map on its tab, the risk
 * layer and today, because later tests in the "phone" collection start from that state.
 */
using System.Globalization;
using BrasaNix.Api;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Models.Enums;
using BrasaNix.Resources.Translations;
using BrasaNix.ViewModels;
using Microsoft.Maui.Storage;

namespace BrasaNix.Tests;

[Collection("phone")]
public class MapTests(PhoneFixture phone)
{
    MapPageModel ShowMap()
    {
        Steps.Home(phone.Host, Constants.Routes.MapTab);
        return Assert.IsType<MapPageModel>(phone.Host.CurrentPage.BindingContext);
    }

    /// <summary>
    /// A tap on the map (or a pin's info window) and the map forecast page it opens. The map opens the
    /// page from a background task, which the phone's settling does not wait for.
    /// </summary>
    string MapClick(string pointOrPin)
    {
        var screen = phone.Host.Run("mapclick " + pointOrPin);
        // The loop polls at most 50 times, 100 ms apart, about five seconds. If the page never
        // opens, the loop ends and the caller's assertions fail.
        for (int i = 0; i < 50 && phone.Host.CurrentPage is not Views.MapForecastPage; i++)
        {
            Thread.Sleep(100);
            screen = phone.Host.Run("show");
        }
        return screen;
    }

    /// <summary>The overlay on the map: its layer and day, and whether its image is the API's image of that layer and day.</summary>
    static (MapLayer Layer, DateTime Day, bool ImageOfTheDay) Overlay(MapPageModel map, string layerInUrl)
    {
        // There must be exactly one overlay. Its Tag holds the layer and date it was drawn for.
        var overlay = Assert.Single(map.Map.GroundOverlays);
        var shown = (SelectedLayerModel)overlay.Tag;
        // MemoryStream.ToArray copies every byte of the stream, whatever its current position.
        var image = ((MemoryStream)overlay.Icon.Stream).ToArray();
        // The date is formatted with the invariant culture, for example 2026-05-09, as the API
        // expects. A null expected image counts as no match.
        var expected = Api.Overlay.Image(layerInUrl, shown.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        return (shown.ActiveLayer, shown.Date, expected != null && image.SequenceEqual(expected));
    }

    [Fact]
    public void TheOverlayFollowsTheChosenDayAndLayer()
    {
        var map = ShowMap();
        try
        {
            Assert.Equal((MapLayer.Risk, DateTime.Today, true), Overlay(map, "combinedrisk"));

            var screen = phone.Host.Run("tap " + AppResources.map_next_day_button);
            Assert.Equal((MapLayer.Risk, DateTime.Today.AddDays(1), true), Overlay(map, "combinedrisk"));
            // Once the day is past today, the previous-day button appears.
            Assert.Contains("[" + AppResources.map_previous_day_button + "]", screen);

            phone.Host.Run("tap " + AppResources.map_fab_layers);
            screen = phone.Host.Run("answer " + AppResources.map_datasource_option_grass);
            Assert.Equal((MapLayer.GrassRisk, DateTime.Today.AddDays(1), true), Overlay(map, "grass"));
            // Choosing grass turns StateGrass on and State off, and keeps the chosen day.
            Assert.True(map.StateGrass);
            Assert.False(map.State);
            Assert.Contains(AppResources.map_datasource_option_grass, screen);

            phone.Host.Run("tap " + AppResources.map_fab_layers);
            screen = phone.Host.Run("answer " + AppResources.map_datasource_option_none);
            Assert.Empty(map.Map.GroundOverlays);
            Assert.False(map.LegendIsVisible);
            // With no layer there is no overlay and no legend, and the screen reports "0
            // overlays".
            Assert.Contains("0 overlays", screen);
        }
        finally
        {
            // Switching back to the risk layer and stepping back to today restores the start state
            // for later tests.
            phone.Host.Run("tap " + AppResources.map_fab_layers);
            phone.Host.Run("answer " + AppResources.map_datasource_option_risk);
            while (map.DecrementButtonIsVisible) phone.Host.Run("tap " + AppResources.map_previous_day_button);
        }
    }

    [Fact]
    public void TheDayButtonsHideOnTodayAndOnTheLastForecastDay()
    {
        var map = ShowMap();
        try
        {
            Assert.Equal(DateTime.Today, map.CurrentDate.Date);
            Assert.False(map.DecrementButtonIsVisible);
            // From today, Data.Days - 1 taps reach the last forecast day; with 5 days that is four
            // taps to today plus 4. The next button must be visible before each tap.
            for (int day = 1; day < Data.Days; day++)
            {
                Assert.True(map.IncrementButtonIsVisible);
                phone.Host.Run("tap " + AppResources.map_next_day_button);
            }

            var screen = phone.Host.Run("show");
            Assert.Equal(DateTime.Today.AddDays(Data.Days - 1), map.CurrentDate.Date);
            Assert.Equal((MapLayer.Risk, DateTime.Today.AddDays(Data.Days - 1), true), Overlay(map, "combinedrisk"));
            Assert.False(map.IncrementButtonIsVisible);
            Assert.DoesNotContain("[" + AppResources.map_next_day_button + "]", screen);
        }
        finally
        {
            while (map.DecrementButtonIsVisible) phone.Host.Run("tap " + AppResources.map_previous_day_button);
        }
    }

    [Theory]
    [InlineData("63.83 20.26", "Umeå", "Västerbottens län")]
    [InlineData("52.52 13.40", null, null)]
    public void ATappedPointShowsItsForecastOrThatItIsOutsideSweden(string point, string town, string county)
    {
        ShowMap();
        try
        {
            var screen = MapClick(point);

            var page = Assert.IsType<MapForecastPageModel>(phone.Host.CurrentPage.BindingContext);
            Assert.Equal(town != null, page.InSweden);
            Assert.Equal(town == null, screen.Contains(AppResources.no_data_for_place));
            if (town != null)
            {
                // The point "63.83 20.26" becomes "63.83/20.26" in the API path, and the risk
                // index read there must match the page's.
                var risk = (int)OverviewSteps.Api(Constants.API.CurrentRisk + "sv/" + point.Replace(' ', '/'))["forecast"]["riskIndex"];
                Assert.Equal(town, page.CurrentPlace.PostalTown);
                Assert.Contains(county, screen);
                Assert.Equal(risk, page.CurrentRisk.Forecast.RiskIndex);
                Assert.Equal(5, page.RiskForecasts.Count);
                Assert.Contains("[" + AppResources.save_place_favorite + "]", screen);

                // Tapping a forecast period opens its explanation popup, and "back" closes it
                // again.
                phone.Host.Run("tap kl. 06-12");
                Assert.IsType<Views.ForecastExplanationPopupPage>(phone.Host.CurrentPage);
                phone.Host.Run("back");
            }
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.MapTab);
        }
    }

    [Fact]
    public void AFavouriteSavedFromTheMapForecastIsAPinWhoseInfoWindowOpensItsForecast()
    {
        Steps.Db.RemoveAll<Favorite>();
        ShowMap();
        try
        {
            MapClick("63.83 20.26");
            phone.Host.Run("tap " + AppResources.save_place_favorite);
            var saved = phone.Host.Run("answer Stugan");

            var favorite = Assert.Single(Steps.Db.GetAll<Favorite>());
            // The saved row keeps the tapped coordinates and the place id of the town found there.
            Assert.Equal(("Stugan", "se-umea", 63.83, 20.26), (favorite.UserDefinedName, favorite.PlaceId, favorite.Lat, favorite.Lng));
            Assert.DoesNotContain("[" + AppResources.save_place_favorite + "]", saved);

            var map = Steps.Home(phone.Host, Constants.Routes.MapTab);
            // The pin's name is printed after either "(" or ", ". Replacing the second form makes
            // one Contains check cover both.
            Assert.Contains("(Stugan", map.Replace(", Stugan", "(Stugan"));
            // Passing the pin's name clicks its info window, which opens that favourite's
            // forecast.
            var forecast = MapClick("Stugan");

            var page = Assert.IsType<MapForecastPageModel>(phone.Host.CurrentPage.BindingContext);
            Assert.Equal("Stugan", page.CurrentPlace.UserDefinedName);
            Assert.True(page.IsFavorite);
            Assert.Contains("Stugan", forecast);

            // The tapped point's own pin is no favourite: its info window opens nothing.
            var model = ShowMap();
            // The tapped point's pin is the only one without a Tag; favourite pins carry one.
            var tapPin = Assert.Single(model.Map.Pins, p => p.Tag == null);
            // The info-window click is run as an action alongside "show". The output must hold no
            // "[crash]" marker, and the map must stay the current page.
            var said = Steps.Printed(phone.Host, "show", () => model.Map.SendInfoWindowClicked(tapPin));
            Assert.DoesNotContain("[crash]", said);
            Assert.IsType<Views.MapPage>(phone.Host.CurrentPage);
        }
        finally
        {
            Steps.Db.RemoveAll<Favorite>();
            Steps.Home(phone.Host, Constants.Routes.MapTab);
        }
    }

    [Fact]
    public void APlacePickedInSearchMovesTheMapThere()
    {
        // Picking Kiruna in search changes the selected place, so the previous one is saved here
        // and restored in finally.
        var before = ModelLocator.SelectedPlaceModel;
        var map = ShowMap();
        try
        {
            Steps.Home(phone.Host, Constants.Routes.OverviewTab);
            phone.Host.Run("tap " + AppResources.search_btn_placeholder);
            phone.Host.Run("type " + AppResources.search_label + " Kir");
            phone.Host.Run("tap Kiruna");

            phone.Host.Run("tab " + Constants.Routes.MapTab);
            // The map moves half a second after it appears.
            for (int i = 0; i < 30 && Math.Abs(map.Map.Region.Center.Latitude - 67.856) > 0.01; i++)
            {
                Thread.Sleep(100);
                phone.Host.Run("show");
            }

            // Latitude and longitude are compared to two decimals, and the 5 km radius to one
            // decimal.
            Assert.Equal(67.856, map.Map.Region.Center.Latitude, 2);
            Assert.Equal(20.225, map.Map.Region.Center.Longitude, 2);
            Assert.Equal(5, map.Map.Region.Radius.Kilometers, 1);
            // The preference is read with a default of true, so false proves the
            // move-to-searched-place flag was cleared after the move.
            Assert.False(Preferences.Get(Constants.Preferences.GoToSearchedMapPosition, true));
        }
        finally
        {
            ModelLocator.SelectedPlaceModel = before;
            Steps.Home(phone.Host, Constants.Routes.MapTab);
        }
    }

    [Fact]
    public void TheLayerChoiceOpensTheMapLevelExplanations()
    {
        ShowMap();
        try
        {
            phone.Host.Run("tap " + AppResources.map_fab_layers);
            var screen = phone.Host.Run("answer " + AppResources.map_datasource_option_explanation);

            var rows = Assert.IsType<MapExplanationLevelsPageModel>(phone.Host.CurrentPage.BindingContext).Items.Cast<MapExplanationLinkModel>().Select(r => r.Title).ToList();
            Assert.Equal(AppResources.map_explanation_fire_risk_weighed, rows[0]);
            // The first and last two rows have fixed places. The middle rows are compared after
            // sorting, because their order is not fixed.
            Assert.Equal([AppResources.fwi_index, AppResources.we_explain_the_levels], rows[^2..]);
            Assert.Equal(
                new[] { AppResources.fwi_index_map, AppResources.fuel_dryness, AppResources.map_explanation_grass_firerisk }.Order(),
                rows[1..^2].Order());
            // Each row is printed as "- " followed by its title.
            Assert.All(rows, r => Assert.Contains("- " + r, screen));

            phone.Host.Run("tap " + AppResources.map_explanation_grass_firerisk);
            // The tapped row loads the matching question into the FAQ model and opens its detail
            // page.
            Assert.Equal(AppResources.map_explanation_grass_firerisk_q, ModelLocator.FAQModel.Question);
            Assert.IsType<Views.FAQDetailPage>(phone.Host.CurrentPage);
        }
        finally
        {
            Steps.Home(phone.Host, Constants.Routes.MapTab);
        }
    }

    [Fact]
    public void TheMapLevelExplanationsOpenWhenNoStoredQuestionIsOneOfTheirs()
    {
        // The FAQ objects and their questions are captured in matching order so that finally can
        // restore each one.
        var faqs = Steps.Db.GetAll<FAQModel>();
        var questions = faqs.Select(f => f.Question).ToList();
        ShowMap();
        try
        {
            // Appending text to every stored question leaves none that matches. The explanations
            // page must then open without crashing and show only its three fixed rows.
            Realms.Realm.GetInstance().Write(() => faqs.ForEach(f => f.Question += " (uppdaterad)"));
            phone.Host.Run("tap " + AppResources.map_fab_layers);
            var screen = Steps.Printed(phone.Host, "answer " + AppResources.map_datasource_option_explanation);

            Assert.DoesNotContain("[crash]", screen);
            var rows = Assert.IsType<MapExplanationLevelsPageModel>(phone.Host.CurrentPage.BindingContext).Items.Cast<MapExplanationLinkModel>().Select(r => r.Title);
            Assert.Equal([AppResources.map_explanation_fire_risk_weighed, AppResources.fwi_index, AppResources.we_explain_the_levels], rows);
        }
        finally
        {
            // Zip pairs each FAQ object with its saved question, and the write puts the question
            // back.
            Realms.Realm.GetInstance().Write(() => faqs.Zip(questions).ToList().ForEach(f => f.First.Question = f.Second));
            Steps.Home(phone.Host, Constants.Routes.MapTab);
        }
    }
}
