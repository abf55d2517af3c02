/*
 * Loads hourly forecasts for the place in ModelLocator and groups them into one section per
 * returned day, titled from that day's date. The constructor starts the fetch through an async
 * void method, and Items is assigned once the grouping is done. Tapping a row flags the forecast
 * for the hourly view, stores it in ModelLocator and opens the explanation popup.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels
{
    public class OverviewHourlyForecastPageModel : BaseCollectionViewModel<TitleSection<RiskForecastModel>>
    {
        private readonly INavigationService navigationservice;
        private readonly IExternalInteractionService externalInteractionService;
        private readonly IWebService webService;

        public ICommand OnForecastTappedCommand =>
            new Command<RiskForecastModel>(async e => await OnForecastTapped(e));

        /// <summary>
        /// The hourly request reads this during construction, so the caller must set it in
        /// ModelLocator before this view model is created.
        /// </summary>
        public IPlace CurrentPlace => ModelLocator.OverviewHourlyForecastPlaceModel;

        public OverviewHourlyForecastPageModel(INavigationService navigationservice,
            IExternalInteractionService externalInteractionService, IWebService webService)
        {
            this.navigationservice = navigationservice;
            this.externalInteractionService = externalInteractionService;
            this.webService = webService;
            Configure();
        }

        private async void Configure()
        {
            await GetHourlyForecast();
        }


        private async Task GetHourlyForecast()
        {
            // The URL has the same shape as the daily request (API base, language suffix, then
            // latitude/longitude) but uses the hourly endpoint.
            string url = Constants.API.HourlyForecast + webService.LanguageSuffix() + CurrentPlace.LatitudeString + "/" +
                         CurrentPlace.LongitudeString;

            var models = await webService.FetchList<HourlyForecastModel>(url);

            var sections = new ObservableCollection<TitleSection<RiskForecastModel>>();

            foreach (var model in models)
            {
                // Each HourlyForecastModel becomes one section; DateHelper turns its date into the
                // section header.
                var forecastSection = new TitleSection<RiskForecastModel>(DateHelper.GetHourlyTitleDate(model.Date));
                foreach (var forecast in model.Forecast)
                {
                    forecastSection.Add(forecast);
                }

                // This marks the final row of each day. It assumes every day has at least one
                // forecast, since Enumerable.Last throws on an empty sequence.
                forecastSection.Last().IsLastItem = true;
                
                sections.Add(forecastSection);
            }

            // The sections are built in a separate collection and assigned once, so the page
            // receives the complete grouped list in a single change.
            Items = sections;
        }

        public override void PageAppearing()
        {
            base.PageAppearing();
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
        }

        private async Task OnForecastTapped(RiskForecastModel model)
        {
            // These flags tell the shared explanation popup to show the hourly view instead of the
            // period view used by the daily page.
            model.ShowHourly = true;
            model.ShowPeriod = false;

            ModelLocator.ForecastExplanationPopupPageModel = model;
            await navigationservice.NavigateToAsync(Route.ForecastExplanation, "");
        }
    }
}
