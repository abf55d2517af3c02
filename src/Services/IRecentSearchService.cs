/*
 * Adds a place to the recent searches and returns its GooglePlaceDetails. The session token
 * defaults to empty.
 */
namespace BrasaNix.Services
{
    using System.Threading.Tasks;

    using BrasaNix.Models;

    public interface IRecentSearchService
    {
        Task<GooglePlaceDetails> AddToRecentSearch(Place place, string sessionToken = "");
    }
}
