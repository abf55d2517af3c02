namespace BrasaNix.Tests;

[Collection("phone")]
public class StartTests(PhoneFixture phone)
{
    [Fact]
    public void OnlineStartShowsTheFiveTabsOfTheShell()
    {
        var screen = phone.Host.Run("show");

        var shell = Assert.IsType<BrasaNix.Navigation.AppShell>(phone.Host.Shell);
        var tabs = shell.Items.SelectMany(item => item.Items).ToList();
        Assert.Equal(
            [Constants.Routes.OverviewTab, Constants.Routes.MapTab, Constants.Routes.FavoritesTab, Constants.Routes.FactsTab, Constants.Routes.MoreTab],
            tabs.Select(t => t.Route));
        var tabLine = screen.Split('\n')[0].Trim();
        Assert.Equal("tabs: " + string.Join(" | ", tabs.Select((t, i) => (t == shell.CurrentItem.CurrentItem ? "*" : "") + t.Title)), tabLine);
        Assert.All(tabs, t => Assert.False(string.IsNullOrEmpty(t.Title)));
    }
}
