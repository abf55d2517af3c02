/*
 * Loads the daily risk forecast for the place held in ModelLocator and shows it as a single
 * untitled section. The constructor starts the fetch, and a refresh clears Items, fetches again
 * and then stops the refresh indicator. Taps pass data to other pages through static ModelLocator
 * properties before navigating: the hourly page gets the current place, and the explanation popup
 * gets the tapped forecast, flagged for the period view. Sharing captures the screen as a PNG,
 * saves it through the platform service and hands the saved path to the external sharing service.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;

namespace BrasaNix.ViewModels
{
    public class OverviewForecastPageModel : BaseCollectionViewModel<TitleSection<RiskForecastModel>>
    {
        private readonly INavigationService navigationService;
        private readonly IExternalInteractionService externalInteractionService;
        private readonly IWebService webService;
        private readonly IPlatformService platformService;

        private bool isRefreshing;

        public ICommand OnShareTappedCommand => new Command(async () => await OnShareTapped());
        public ICommand HourlyForecastTappedCommand => new Command(async () => await HourlyForecastTapped());

        public ICommand OnForecastTappedCommand =>
            new Command<RiskForecastModel>(async e => await OnForecastTapped(e));

        public ICommand OnRefreshCommand => new Command(async () => await OnRefresh());
        /// <summary>
        /// This is read from ModelLocator on each access, so the place must be set there before
        /// construction, because the constructor's fetch builds its URL from it.
        /// </summary>
        public IPlace CurrentPlace => ModelLocator.OverviewForecastPlaceModel;

        public PeriodForecastModel CurrentRisk => ModelLocator.OverviewForecastRiskModel;

        public OverviewForecastPageModel(INavigationService navigationService, IPlatformService platformService,
            IExternalInteractionService externalInteractionService, IWebService webService)
        {
            this.navigationService = navigationService;
            this.externalInteractionService = externalInteractionService;
            this.platformService = platformService;
            this.webService = webService;
            Configure();
        }

        /// <summary>
        /// async void so the constructor can start the fetch. A failed request does not throw:
        /// FetchList gives an empty list, so the page shows no rows.
        /// </summary>
        private async void Configure()
        {
            await GetDailyForecast();
        }

        private async Task GetDailyForecast()
        {
            // The URL is the API base, then the language suffix, then the latitude and longitude
            // strings joined by a slash.
            string url = Constants.API.DailyForecast + webService.LanguageSuffix() + CurrentPlace.LatitudeString + "/" +
                         CurrentPlace.LongitudeString;

            var models = await webService.FetchList<RiskForecastModel>(url);

            // One section with an empty title holds every day, so the grouped list shows a single
            // unlabeled group in the order the service returned.
            var section = new TitleSection<RiskForecastModel>("");
            foreach (RiskForecastModel model in models)
            {
                section.Add(model);
            }

            // Items is replaced as a whole after all models are added, rather than being filled
            // row by row.
            Items = new ObservableCollection<TitleSection<RiskForecastModel>>
            {
                section
            };
        }

        public override void PageAppearing()
        {
            base.PageAppearing();
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
        }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set
            {
                isRefreshing = value;
                OnPropertyChanged(nameof(IsRefreshing));
            }
        }

        private async Task OnShareTapped()
        {
            // Captures the current screen and encodes it as a PNG stream, which is then written to
            // a file by the platform service.
            Stream screenshot =
                await (await Screenshot.CaptureAsync()).OpenReadAsync(ScreenshotFormat.Png, 100);
            var picturePath = platformService.SavePicture(screenshot);

            await externalInteractionService.ShareOnSocialMedia(picturePath);
        }

        private async Task HourlyForecastTapped()
        {
            // The hourly page's view model reads its place from this ModelLocator property, so it
            // is set before navigating.
            ModelLocator.OverviewHourlyForecastPlaceModel = CurrentPlace;
            await navigationService.NavigateToAsync(Route.HourlyForecast, "");
        }

        private async Task OnForecastTapped(RiskForecastModel model)
        {
            // These flags tell the explanation popup to show the period view. The hourly page sets
            // them the other way round.
            model.ShowPeriod = true;
            model.ShowHourly = false;

            ModelLocator.ForecastExplanationPopupPageModel = model;
            await navigationService.NavigateToAsync(Route.ForecastExplanation, "");
        }

        private async Task OnRefresh()
        {
            // Clearing first empties the list while the new request is in flight.
            Items.Clear();
            await GetDailyForecast();
            // Stops the pull-to-refresh spinner only after the fetch; a failed request gives an
            // empty list, so it stops then too.
            IsRefreshing = false;
        }
    }
}
