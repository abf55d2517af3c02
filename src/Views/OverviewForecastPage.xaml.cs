/*
 * Shows a page without the shell tab bar whose button, when tapped, resolves the navigation
 * service and opens the risk level explanation route.
 */
using System;
using BrasaNix.Services;
using BrasaNix.Helpers;
using Microsoft.Maui.Controls;

namespace BrasaNix.Views
{
    public partial class OverviewForecastPage : BaseContentPage
    {
        public OverviewForecastPage()
        {
            InitializeComponent();
            Shell.SetTabBarIsVisible(this, false);
        }

        /// <summary>
        /// As an event handler this is async void, so the caller cannot await the navigation or
        /// catch its exceptions.
        /// </summary>
        public async void OnButtonTapped(object sender, EventArgs e)
        {
            var navigationService = ViewModelLocator.Resolve<INavigationService>();
            await navigationService.NavigateToAsync(Constants.Routes.RiskLevelExplanation ?? "");
        }
    }
}
