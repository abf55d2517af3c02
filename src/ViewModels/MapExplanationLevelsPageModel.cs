/*
 * Builds the list of links shown on a map explanation page: three fixed route links plus one link
 * per FAQ entry whose question matches a known text. FAQ entries come from the local database, or
 * from the web API when the database returns none. Matches become links carrying the FAQ item, and
 * the finished list is then reordered. Selecting a link stores its FAQ item in ModelLocator and
 * opens the FAQ detail route, or navigates to the link's own route when it has no FAQ item.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;

namespace BrasaNix.ViewModels
{
    public class MapExplanationLevelsPageModel : BaseCollectionViewModel<object>
    {
        private readonly INavigationService navigationService;
        private readonly IDatabaseService databaseService;
        private readonly IWebService webservice;

        public ICommand OnItemSelectedCommand => new Command<MapExplanationLinkModel>(async e => await OnItemSelected(e));

        private ObservableCollection<FAQModel> ItemsFaq = new ObservableCollection<FAQModel>();
        /// <summary>
        /// Parallel lists: the question at index i is paired with the title at index i, and both
        /// are read from localized resources when the page model is created.
        /// </summary>
        List<string> titles = new List<string>() { AppResources.map_explanation_fire_risk_fwiindex, AppResources.map_explanation_forest_firerisk, AppResources.map_explanation_grass_firerisk };
        List<string> questions = new List<string>() { AppResources.map_explanation_fire_risk_fwiindex_q, AppResources.map_explanation_forest_firerisk_q, AppResources.map_explanation_grass_firerisk_q };

        public MapExplanationLevelsPageModel(IWebService webservice, INavigationService navigationService, IDatabaseService databaseService)
        {
            this.navigationService = navigationService;
            this.databaseService = databaseService;
            this.webservice = webservice;
        }

        public override void PageAppearing()
        {
            base.PageAppearing();
            FetchFAQ();
        }
        /// <summary>
        /// Started from PageAppearing without being awaited, so Items is replaced with a new
        /// collection after any web fetch, on every appearance.
        /// </summary>
        async void FetchFAQ()
        {
            List<FAQModel> questionsList = databaseService.GetAll<FAQModel>();
            if (questionsList.Count > 0)
            {
                ItemsFaq = new ObservableCollection<FAQModel>(questionsList);
            }
            else
            {
                ItemsFaq = await webservice.FetchList<FAQModel>($"{Constants.API.FAQ}{webservice.LanguageSuffix()}");
            }

            Items = new ObservableCollection<object>();

            Items.Add(new MapExplanationLinkModel()
            {
                Title = AppResources.map_explanation_fire_risk_weighed,
                Route = Models.Route.WeighedTogetherExplanation,
                FAQItem = null
            });

            foreach (var item in ItemsFaq)
            {
                for (int i = 0; i < questions.Count; i++)
                {
                    // A question matching none of the three texts adds no link, while each FAQ
                    // entry that does match adds its own link, so repeated questions give repeated
                    // links.
                    if (item.Question == questions[i])
                    {
                        // The first two known titles are shown under different resource titles;
                        // the third keeps its own title.
                        if (titles[i] == AppResources.map_explanation_fire_risk_fwiindex)
                        {
                            Items.Add(new MapExplanationLinkModel()
                            {
                                Title = AppResources.fwi_index_map,
                                FAQItem = item,
                            });
                        }
                        else if (titles[i] == AppResources.map_explanation_forest_firerisk)
                        {
                            Items.Add(new MapExplanationLinkModel()
                            {
                                Title = AppResources.fuel_dryness,
                                FAQItem = item
                            });
                        }
                        else
                        {
                            Items.Add(new MapExplanationLinkModel()
                            {
                                Title = titles[i],
                                FAQItem = item
                            });
                        }
                    }
                }
            }

            Items.Add(new MapExplanationLinkModel()
            {
                Title = AppResources.fwi_index,
                Route = Models.Route.FWIDayExplanation,
                FAQItem = null
            });

            Items.Add(new MapExplanationLinkModel()
            {
                Title = AppResources.we_explain_the_levels,
                Route = Models.Route.RiskLevelExplanation,
                FAQItem = null
            });

            //Change the order of the list; with no FAQ entry listed there is nothing to reorder
            if (Items.Count > 3)
            {
                // With FAQ matches found in the order FWI, forest, grass the list is [Weighed, FWI
                // map, Fuel, Grass, FWI index, Levels]; Move(3,1) gives [Weighed, Grass, FWI map,
                // Fuel, FWI index, Levels], and Move(2,3) gives [Weighed, Grass, Fuel, FWI map,
                // FWI index, Levels].
                Items.Move(3, 1);
                Items.Move(2, 3);
            }
        }
        async Task OnItemSelected(MapExplanationLinkModel item)
        {
            // A FAQ item takes precedence over a route; it is placed in ModelLocator before
            // navigating so the detail page can read it.
            if (item.FAQItem != null)
            {
                ModelLocator.FAQModel = item.FAQItem;
                await navigationService.NavigateToAsync(Models.Route.FAQDetail, "");
            }
            else
            {
                await navigationService.NavigateToAsync(item.Route, "");
            }
        }
    }
}
