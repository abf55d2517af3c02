/*
 * Fetches a picked place's details from the Google Places details endpoint, stores them as a
 * recent search and returns them to the caller.
 */
namespace BrasaNix.Services
{
    using System.Threading.Tasks;

    using BrasaNix.Helpers;
    using BrasaNix.Models;

    /// <summary>
    /// Looks up the details of a picked place and keeps it among the recent searches.
    /// </summary>
    public class RecentSearchService : IRecentSearchService
    {
        private readonly IWebService webService;
        private readonly IDatabaseService databaseService;

        public RecentSearchService(IWebService webService, IDatabaseService databaseService)
        {
            this.webService = webService;
            this.databaseService = databaseService;
        }

        public async Task<GooglePlaceDetails> AddToRecentSearch(Place place, string sessionToken = "")
        {
            // The session token defaults to empty, which still sends the parameter with no value;
            // fields limits the answer to address, location, name and id.
            string placesUri = Constants.API.GooglePlacesDetails + LocaleHelper.CurrentLanguageCode() + "&place_id=" + place.PlaceId + "&sessiontoken=" + sessionToken + "&fields=address_components,vicinity,geometry/location,name,place_id&key=" + Constants.API.Google;

            GooglePlaceDetails details = await webService.FetchObject<GooglePlaceDetails>(placesUri);

            // A failed fetch gives null, which is returned without saving anything.
            if (details != null)
            {
                databaseService.AddRecentSearch(new RecentSearch(details));
            }

            return details;
        }
    }
}
