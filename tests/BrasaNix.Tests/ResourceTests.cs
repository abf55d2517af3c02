using System.Globalization;
using System.Reflection;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;

namespace BrasaNix.Tests;

[Collection("phone")]
public class ResourceTests(PhoneFixture phone)
{
    [Fact]
    public void AKeyReadsInSwedishAndInEnglish()
    {
        Assert.Equal("Översikt", InCulture("sv-SE", () => AppResources.overview_title));
        Assert.Equal("Overview", InCulture("en-US", () => AppResources.overview_title));
    }

    [Theory]
    [InlineData("")] // AppResources.resx: Swedish
    [InlineData("en")]
    public void EveryKeyHasATextInEachLanguageAndTheFormatsTakeTheirValue(string language)
    {
        var keys = typeof(AppResources).GetProperties(BindingFlags.Static | BindingFlags.Public)
            .Where(p => p.PropertyType == typeof(string)).Select(p => p.Name).ToList();
        var texts = AppResources.ResourceManager.GetResourceSet(new CultureInfo(language), true, false)!;

        Assert.True(keys.Count > 350);
        Assert.Empty(keys.Where(k => string.IsNullOrWhiteSpace(texts.GetString(k))));
        Assert.Contains("Grilla", string.Format(texts.GetString(nameof(AppResources.open_detail))!, "Grilla"));
    }

    /// <summary>The app finds these entries of the served content by comparing their titles with these texts.</summary>
    [Theory]
    [InlineData("sv-SE", "sv/")]
    [InlineData("en-US", "en/")]
    public void TextsMatchedAgainstTheContentAreInTheServedContent(string culture, string language)
    {
        _ = phone;
        var web = ViewModelLocator.Resolve<IWebService>();
        var activities = web.FetchList<ActivityExplanationItemModel>(Constants.API.ActivityFacts + language).Result.Select(a => a.Title);
        var howItsDone = web.FetchList<HowItsDoneModel>(Constants.API.HowItsDone + language).Result.Select(h => h.Title).ToList();
        var questions = web.FetchList<FAQModel>(Constants.API.FAQ + language).Result.Select(f => f.Question).ToList();

        InCulture(culture, () =>
        {
            Assert.Contains(AppResources.activity_barbecue_text, activities);
            Assert.Contains(AppResources.how_its_done_barbecue, howItsDone);
            Assert.Contains(AppResources.how_its_done_if_its_fire, howItsDone);
            Assert.Contains(AppResources.map_explanation_fire_risk_fwiindex_q, questions);
            Assert.Contains(AppResources.map_explanation_forest_firerisk_q, questions);
            Assert.Contains(AppResources.map_explanation_grass_firerisk_q, questions);
            return 0;
        });
    }

    static T InCulture<T>(string culture, Func<T> read)
    {
        var app = AppResources.Culture;
        try
        {
            AppResources.Culture = new CultureInfo(culture);
            return read();
        }
        finally
        {
            AppResources.Culture = app;
        }
    }
}
