/*
 * Exposes the forecast, place and current risk held in shared ModelLocator slots to a popup, and
 * closes the popup through the navigation service.
 */
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;

namespace BrasaNix.ViewModels
{
    public class ForecastExplanationPopupPageModel : BaseViewModel
    {
        private readonly INavigationService navigationService;

        public ICommand CloseButtonCommand => new Command(async () => await CloseButtonTapped());

        public RiskForecastModel Forecast => ModelLocator.ForecastExplanationPopupPageModel;
        public IPlace CurrentPlace => ModelLocator.OverviewForecastPlaceModel;
        public PeriodForecastModel CurrentRisk => ModelLocator.OverviewForecastRiskModel;

        public ForecastExplanationPopupPageModel(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        async Task CloseButtonTapped()
        {
            await navigationService.PopShellModalAsync();
            // Runs only after the modal pop has completed, resetting the current risk's
            // ShowCurrent flag so the popup's effect on that forecast ends with it.
            CurrentRisk.Forecast.ShowCurrent = false;
        }
    }
}
