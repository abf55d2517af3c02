/*
 * Builds the fixed list of entries for the learn-more menu. Each entry pairs a translated title
 * with a navigation route, and the last entry is flagged so a view can treat it differently.
 */
using BrasaNix.Models;
using BrasaNix.Resources.Translations;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BrasaNix.Helpers
{
    public static class AppData
    {
        public static ObservableCollection<LearnMoreModel> GetLearnMoreItems()
        {
            // Entries appear in this order. Only the last one sets IsLastObject to true, so adding
            // an entry after Movies means moving that flag. A null route becomes an empty string.
            return new ObservableCollection<LearnMoreModel>(new List<LearnMoreModel>() {
                new LearnMoreModel() { Title = AppResources.facts_option_faq, Route = Constants.Routes.FAQ ?? "", IsLastObject = false },
                new LearnMoreModel() { Title =  AppResources.facts_header_meaning_option_title, Route = Constants.Routes.ActivityExplanation ?? "", IsLastObject = false  },
                new LearnMoreModel() { Title =  AppResources.facts_option_did_you_know, Route = Constants.Routes.DidYouKnow ?? "", IsLastObject = false },
                new LearnMoreModel() { Title =  AppResources.facts_option_movies, Route = Constants.Routes.Movies ?? "", IsLastObject = true}
            });
        }
    }
}
