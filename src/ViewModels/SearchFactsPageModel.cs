/*
 * Searches locally stored content for a text query and groups the matches by kind for a grouped
 * list. The search command scans six model types in the database, matching titles and body text
 * without regard to case. It builds one localized group for each kind that has hits, then
 * publishes the groups and an empty flag. The tap command checks the tapped result's entity type,
 * stores that entity or a copy of its fields in ModelLocator for most kinds, and navigates to the
 * route for that kind.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BrasaNix.Extensions;
using BrasaNix.Helpers;
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using BrasaNix.Services;
using Microsoft.Maui.Controls;

namespace BrasaNix.ViewModels
{
    public class SearchFactsPageModel : BaseViewModel
    {
        private readonly INavigationService navigationService;
        private readonly IDatabaseService databaseService;

        /// <summary>
        /// Backing field for SearchResult; each search replaces it with a new collection instead of
        /// changing it in place.
        /// </summary>
        private ObservableCollection<GroupedFireFactSearchResult> searchResult;

        /// <summary>
        /// Both commands are rebuilt on every property read and pass their argument straight
        /// through to the private handlers.
        /// </summary>
        public System.Windows.Input.ICommand OnPerformSearchCommand => new Command<string>((query) => OnPerformSearch(query));
        public System.Windows.Input.ICommand OnSearchResultItemTappedCommand => new Command<ItemTappedEventArgs>((e) => OnSearchResultItemTapped(e));

        public SearchFactsPageModel(INavigationService navigationService, IDatabaseService databaseService)
        {
            this.navigationService = navigationService;
            this.databaseService = databaseService;
        }

        public ObservableCollection<GroupedFireFactSearchResult> SearchResult
        {
            get { return searchResult; }
            set
            {
                searchResult = value;
                OnPropertyChanged(nameof(SearchResult));
            }
        }

        /// <summary>
        /// True after a search that matched nothing in any content kind.
        /// </summary>
        private bool emptySearchResult;

        public bool EmptySearchResult
        {
            get { return emptySearchResult; }
            set
            {
                emptySearchResult = value;
                OnPropertyChanged(nameof(EmptySearchResult));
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

        private void OnPerformSearch(string query)
        {
            // A null, empty or whitespace-only query returns early, leaving the previous
            // SearchResult and EmptySearchResult unchanged.
            if (string.IsNullOrWhiteSpace(query))
            {
                return;
            }

            // Trimming keeps outer spaces from blocking matches, so "  smoke " is searched as
            // "smoke" and can match a title such as "Smoke alarm".
            query = query.Trim();

            // An activity matches when its title or any one paragraph of MainBody contains the
            // query. OrdinalIgnoreCase compares characters without culture rules, so "SMOKE" and
            // "smoke" give the same hits.
            var activities = databaseService.GetAll<ActivityExplanationItemModel>()
                                            .Where(x => x.Title.Contains(query, StringComparison.OrdinalIgnoreCase) || 
                                                        x.MainBody.Any(y => y.Contains(query, StringComparison.OrdinalIgnoreCase)))
                                            .Select(x => new FireFactSearchResult { Title = x.Title, Entity = x })
                                            .ToList();

            // Risk-level entries are matched only on Message, and those at the Error level are
            // left out. Results are sorted with the highest risk level first, and each title comes
            // from RiskLevelTextHelper rather than from a stored title.
            var dangerClasses = databaseService.GetAll<RiskLevelExplanationModel>()
                                               .Where(x => x.RiskLevel != Constants.RiskLevel.Error &&
                                                           x.Message.Contains(query, StringComparison.OrdinalIgnoreCase))
                                               .OrderByDescending(x => x.RiskLevel)
                                               .Select(x => new FireFactSearchResult { Title = RiskLevelTextHelper.GetRiskText(x.RiskLevel), Entity = x })
                                               .ToList();

            // A FAQ matches on its title, its question, or any answer paragraph.
            var faqs = databaseService.GetAll<FAQModel>()
                                      .Where(x => x.Title.Contains(query, StringComparison.OrdinalIgnoreCase) ||
                                                  x.Question.Contains(query, StringComparison.OrdinalIgnoreCase) ||
                                                  x.Answer.Any(y => y.Contains(query, StringComparison.OrdinalIgnoreCase)))
                                      .Select(x => new FireFactSearchResult { Title = x.Title, Entity = x })
                                      .ToList();

            // Uses the same title-or-any-paragraph rule as activities.
            var didYouKnows = databaseService.GetAll<DidYouKnowModel>()
                                             .Where(x => x.Title.Contains(query, StringComparison.OrdinalIgnoreCase) ||
                                                         x.MainBody.Any(y => y.Contains(query, StringComparison.OrdinalIgnoreCase)))
                                             .Select(x => new FireFactSearchResult { Title = x.Title, Entity = x })
                                             .ToList();

            var movies = databaseService.GetAll<MovieModel>()
                                        .Where(x => x.Title.Contains(query, StringComparison.OrdinalIgnoreCase) ||
                                                    x.MainBody.Any(y => y.Contains(query, StringComparison.OrdinalIgnoreCase)))?
                                        .Select(x => new FireFactSearchResult { Title = x.Title, Entity = x })
                                        .ToList();

            // Uses the same title-or-any-paragraph rule as activities.
            var howItsDones = databaseService.GetAll<HowItsDoneModel>()
                                             .Where(x => x.Title.Contains(query, StringComparison.OrdinalIgnoreCase) ||
                                                         x.MainBody.Any(y => y.Contains(query, StringComparison.OrdinalIgnoreCase)))
                                             .Select(x => new FireFactSearchResult { Title = x.Title, Entity = x })
                                             .ToList();

            // This local collection shadows the field until it is published. Groups are added in a
            // fixed order (activities, danger classes, FAQ, did-you-know, movies, how-it's-done),
            // whatever the number of hits in each.
            var searchResult = new ObservableCollection<GroupedFireFactSearchResult>();

            // A group is created only for a non-empty list, so the view never shows a header with
            // no rows under it.
            if (activities.Any())
            {
                var group = new GroupedFireFactSearchResult { LongName = AppResources.facts_activities };
                group.AddRange(activities);
                searchResult.Add(group);
            }

            if (dangerClasses.Any())
            {
                var group = new GroupedFireFactSearchResult { LongName = AppResources.facts_fire_danger_classes };
                group.AddRange(dangerClasses);
                searchResult.Add(group);
            }

            if (faqs.Any())
            {
                var group = new GroupedFireFactSearchResult { LongName = AppResources.facts_option_faq };
                group.AddRange(faqs);
                searchResult.Add(group);
            }

            if (didYouKnows.Any())
            {
                var group = new GroupedFireFactSearchResult { LongName = AppResources.facts_option_did_you_know };
                group.AddRange(didYouKnows);
                searchResult.Add(group);
            }

            if (movies.Any())
            {
                var group = new GroupedFireFactSearchResult { LongName = AppResources.facts_option_movies };
                group.AddRange(movies);
                searchResult.Add(group);
            }

            if (howItsDones.Any())
            {
                var group = new GroupedFireFactSearchResult { LongName = AppResources.facts_option_what_to_do };
                group.AddRange(howItsDones);
                searchResult.Add(group);
            }

            // Assigning through the property raises change notification. It must come before the
            // next line, which reads SearchResult to compute the flag.
            SearchResult = searchResult;
            // Example: if only two FAQs match, there is one group with two items, so Any finds an
            // item and the flag is false. If nothing matches, there are no groups and the flag is
            // true.
            EmptySearchResult = !SearchResult.Any(x => x.Any());
        }

        /// <summary>
        /// Dispatches on the runtime type of the tapped result's Entity. An entity of any other
        /// type matches no branch and causes no navigation.
        /// </summary>
        private async void OnSearchResultItemTapped(ItemTappedEventArgs e)
        {
            var resultItem = e.Item as FireFactSearchResult;

            if (resultItem.Entity is ActivityExplanationItemModel activity)
            {
                // Activities are not stored directly; their Title, MainBody and LinkList are
                // copied into a new ActivityExplanationModModel.
                ModelLocator.ActivityExplanationMod = new ActivityExplanationModModel()
                {
                    Title = activity.Title,
                    MainBody = activity.MainBody,
                    LinkList = activity.LinkList
                };

                await navigationService.NavigateToAsync(Route.ActivityExplanationDetails, "");
            }
            else if (resultItem.Entity is RiskLevelExplanationModel)
            {
                // Risk-level hits store nothing in ModelLocator and open the general risk-level
                // explanation route.
                await navigationService.NavigateToAsync(Route.RiskLevelExplanation, "");
            }
            else if (resultItem.Entity is FAQModel faq)
            {
                ModelLocator.FAQModel = faq;
                await navigationService.NavigateToAsync(Route.FAQDetail, "");
            }
            else if (resultItem.Entity is DidYouKnowModel didYouKnow)
            {
                ModelLocator.DidYouKnowModel = didYouKnow;
                await navigationService.NavigateToAsync(Route.DidYouKnowDetail, "");
            }
            else if (resultItem.Entity is MovieModel movie)
            {
                ModelLocator.MovieModel = movie;
                await navigationService.NavigateToAsync(Route.MoviesDetail, "");
            }
            else if (resultItem.Entity is HowItsDoneModel howItsDone)
            {
                // Copies the same three fields into a new HowItsDoneModModel, as is done for
                // activities.
                ModelLocator.HowItsDoneModModel = new HowItsDoneModModel()
                {
                    Title = howItsDone.Title,
                    MainBody = howItsDone.MainBody,
                    LinkList = howItsDone.LinkList
                };

                await navigationService.NavigateToAsync(Route.HowItsDoneDetail, "");
            }
        }
    }
}
