/*
 * Loads the page's XAML layout, then hides the Shell tab bar while this page shows.
 */
namespace BrasaNix.Views;

public partial class OverviewHourlyForecastPage : BaseContentPage
{
	public OverviewHourlyForecastPage()
	{
		InitializeComponent();
		Shell.SetTabBarIsVisible(this, false);
	}
}
