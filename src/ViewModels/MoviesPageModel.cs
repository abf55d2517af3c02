/*
 * Supplies the movie list page with its items, using movies stored in the local database when
 * there are any and fetching them from the web otherwise. The constructor starts the load. The
 * selection command stores the chosen movie in ModelLocator and then navigates to the movie detail
 * route.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Services;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels
{
    public class MoviesPageModel : BaseCollectionViewModel<MovieModel>
    {

        private readonly IWebService webService;
        private readonly INavigationService navigationService;
        private readonly IDatabaseService databaseService;

        /// <summary>
        /// A new Command is built each time this property is read, and each one forwards the tapped
        /// movie to OnItemSelected.
        /// </summary>
        public ICommand OnItemSelectedCommand => new Command<MovieModel>(async (e) => await OnItemSelected(e));

        public MoviesPageModel(IWebService webService, INavigationService navigationService, IDatabaseService databaseService)
        {
            this.webService = webService;
            this.navigationService = navigationService;
            this.databaseService = databaseService;

            GetMovies();
        }

        /// <summary>
        /// Because this is async void and is called without await, the constructor returns before a
        /// web fetch finishes. The database branch sets Items at once, but the web branch leaves
        /// Items unchanged until the awaited fetch returns. The request path is the movies endpoint
        /// with the service's language suffix appended.
        /// </summary>
        private async void GetMovies()
        {
            var items = databaseService.GetAll<MovieModel>();
            if (items.Count > 0)
            {
                Items = new ObservableCollection<MovieModel>(items);
            }
            else
            {
                Items = await webService.FetchList<MovieModel>(Constants.API.Movies + webService.LanguageSuffix());
            }
        }

        public override void PageAppearing()
        {
            base.PageAppearing();
        }

        public override void PageDisappearing()
        {
            base.PageDisappearing();
        }

        private async Task OnItemSelected(MovieModel item)
        {
            // Store the selected movie to the ModelLocator,
            // so that the movie detail page can show the selected item.
            ModelLocator.MovieModel = item;
            await navigationService.NavigateToAsync(Route.MoviesDetail, "");
        }
    }
}
