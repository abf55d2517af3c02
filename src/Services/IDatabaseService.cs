namespace BrasaNix.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using Realms;
    using BrasaNix.Models;

    /// <summary>
    /// Realm-backed storage for favourites, recent searches and content models.
    /// </summary>
    public interface IDatabaseService
    {
        #region Realm

        /// <summary>
        /// Remove an object from the database.
        /// </summary>
        void Remove<T>(T item) where T : RealmObject;
        #endregion Realm

        #region RecentSearch

        /// <summary>
        /// Adds a recent search.
        /// </summary>
        void AddRecentSearch(RecentSearch search);

        #endregion RecentSearch
        #region BaseMethods
        /// <summary>
        /// Gets all objects
        /// </summary>
        List<T> GetAll<T>() where T : RealmObject;

        /// <summary>
        /// Gets all object that check true with the clause.
        /// </summary>
        List<T> GetAll<T>(Expression<Func<T, bool>> clause) where T : RealmObject;

        /// <summary>
        /// Gets all that check true with filter and QueryArguments
        /// </summary>
        List<T> GetAll<T>(string filter, params QueryArgument[] realmValues) where T : RealmObject;

        /// <summary>
        /// Gets all recent search from local db. 
        /// </summary>
        List<RecentSearch> GetRecentSearches();

        #endregion BaseMethods

        #region FavoriteMethods

        /// <summary>
        /// Checks if the place with the place id is a favorite location in the database.
        /// </summary>
        bool PlaceIsFavorite(string placeId);

        /// <summary>
        /// Gets the favorite with the matching place id or null if it does not exist.
        /// </summary>
        Favorite GetFavorite(string placeId);
        /// <summary>
        /// Checks if the location with coordinates are a favorite location in the database.
        /// </summary>
        bool PlaceIsFavorite(double latitude, double longitude);

        /// <summary>
        /// Gets the favorite with the matching coordinates or null if it does not exist.
        /// </summary>
        Favorite GetFavorite(double latitude, double longitude);

        /// <summary>
        /// Add the favorite to the database. Returns a boolean indicating success or failure.
        /// </summary>
        bool AddFavorite(Favorite place);

        /// <summary>
        /// Removes the favorite location from the database.
        /// </summary>
        void RemoveFavorite(string placeId);

        /// <summary>
        /// Renames the favorite location in the database
        /// </summary>
        bool RenameFavorite(Favorite place, string newName);

        /// <summary>
        /// Sets the favorite location in the database as a favorite
        /// </summary>
        bool StarFavorite(Favorite place, bool isStar);
        #endregion FavoriteMethods
        /// <summary>
        /// Adds item to db. Returns a boolean indicating success or failure.
        /// </summary>
        bool Add<T>(T item) where T : RealmObject;

        /// <summary>
        /// Update an object in the database.
        /// </summary>
        bool Update<T>(T item, Action<T> updateDelegate) where T : RealmObject;

        /// <summary>
        /// Remove all items in database.
        /// </summary>
        void RemoveAll<T>() where T : RealmObject;
    }
}
