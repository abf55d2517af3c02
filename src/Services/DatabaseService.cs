/*
 * Wraps the default Realm database with generic add, update, remove and query helpers, and builds
 * rules for recent searches and favorite places on top of them. Writes go through Realm.Write
 * transactions on an instance opened per call. Add and Update report failure as false, while the
 * remove helpers discard exceptions. Recent searches are returned newest first and trimmed when
 * five are saved. Starring one favorite clears the star on every other favorite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using BrasaNix.Models;
using Realms;

namespace BrasaNix.Services
{
    public class DatabaseService : IDatabaseService
    {
        public DatabaseService()
        {
            // This is set on the shared default configuration, so it applies to every later
            // argument-less Realm.GetInstance() call in the process, including those in
            // CacheService. It has no effect on instances opened before this constructor runs.
            RealmConfiguration.DefaultConfiguration.SchemaVersion = 5;
        }

        public bool Add<T>(T item) where T : RealmObject
        {
            var realm = Realm.GetInstance();
            try
            {
                realm.Write(() =>
                {
                    realm.Add(item);
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool Update<T>(T item, Action<T> updateDelegate) where T : RealmObject
        {
            var realm = Realm.GetInstance();
            try
            {
                // Objects already stored are managed by Realm and can only be changed inside a
                // write transaction, which is why the delegate runs here and not before Write.
                realm.Write(() =>
                {
                    updateDelegate?.Invoke(item);
                    // With update set to true, for a type with a primary key, an existing object
                    // with the same key is updated in place instead of being rejected as a
                    // duplicate.
                    realm.Add(item, true);
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Remove<T>(T item) where T : RealmObject
        {
            var realm = Realm.GetInstance();

            try
            {
                realm.Write(() =>
                {
                    realm.Remove(item);
                });
            }
            catch (Exception)
            {

            }
        }

        public List<T> GetAll<T>() where T : RealmObject
        {
            var realm = Realm.GetInstance();
            var items = realm.All<T>();
            return items.ToList();
        }

        public List<T> GetAll<T>(string filter, params QueryArgument[] realmValues) where T : RealmObject
        {
            var realm = Realm.GetInstance();
            var items = realm.All<T>();
            // filter is a Realm Query Language predicate whose $0, $1 placeholders are filled from
            // realmValues in order, e.g. "PlaceId == $0" with one argument.
            return items.Filter(filter, realmValues).ToList();
        }

        public List<T> GetAll<T>(Expression<Func<T, bool>> whereClause) where T : RealmObject
        {
            var realm = Realm.GetInstance();
            // Realm's LINQ provider translates the predicate, so it may only use members and
            // operators that provider supports. ToList then fixes the matching set at call time.
            var items = realm.All<T>().Where(whereClause);
            return items.ToList();
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            var realm = Realm.GetInstance();

            try
            {
                realm.Write(() =>
                {
                    realm.RemoveAll<T>();
                });
            }
            catch (Exception)
            {
            }
        }

        // RecentSearch.
        public void AddRecentSearch(RecentSearch search)
        {
            // A missing title is filled in before the object is stored.
            if (search != null)
            {
                search = HandleMissingRecentSearchTitle(search);
            }

            // Get realm instance.
            var realm = Realm.GetInstance();

            // Don't add if the value already exist.
            if (!RecentSearchExist(search.PlaceId))
            {
                // Check if realm contains more then 5 instances.
                var savedRecentSearches = GetRecentSearches();
                // GetRecentSearches reverses Realm's order, so the last element here is the one
                // Realm lists first. With five saved, that one is removed and the new search
                // added, which leaves five.
                if (savedRecentSearches.Count >= 5)
                {
                    // Remove last item in list.
                    var lastItem = savedRecentSearches[savedRecentSearches.Count - 1];
                    Remove(lastItem);
                }

                // Write the new search to database.
                realm.Write(() =>
                {
                    // This write has no try block, unlike Add, so an exception here reaches the
                    // caller.
                    realm.Add(search);
                });
            }
        }

        bool RecentSearchExist(string placeId)
        {
            var realm = Realm.GetInstance();
            // Duplicates are judged by PlaceId alone. A second search for the same place is
            // dropped even if its title differs, and the existing entry keeps its position.
            var exist = realm.All<RecentSearch>().Any(p => p.PlaceId == placeId);
            return exist;
        }

        public List<RecentSearch> GetRecentSearches()
        {
            var realm = Realm.GetInstance();
            var items = realm.All<RecentSearch>().ToList();
            // The list is reversed in memory, so the entry Realm returns last comes first.
            items.Reverse();
            return items;
        }

        // Favorites.
        public bool PlaceIsFavorite(string placeId)
        {
            var realm = Realm.GetInstance();
            var exist = realm.All<Favorite>().Any(p => p.PlaceId == placeId);
            return exist;
        }

        public Favorite GetFavorite(string placeId)
        {
            var realm = Realm.GetInstance();
            // Returns null when no favorite has this placeId, and the first one Realm returns when
            // several do.
            if (PlaceIsFavorite(placeId))
            {
                var favorite = realm.All<Favorite>().FirstOrDefault(x => x.PlaceId == placeId);
                return favorite;
            }
            return null;
        }

        public bool PlaceIsFavorite(double latitude, double longitude)
        {
            var realm = Realm.GetInstance();
            // The doubles are compared exactly, so a stored Lat of 59.32930001 does not match an
            // argument of 59.3293.
            var exist = realm.All<Favorite>().Any(p => p.Lat == latitude && p.Lng == longitude);
            return exist;
        }

        public Favorite GetFavorite(double latitude, double longitude)
        {
            var realm = Realm.GetInstance();
            if (PlaceIsFavorite(latitude, longitude))
            {
                var favorite = realm.All<Favorite>().FirstOrDefault(x => x.Lat == latitude && x.Lng == longitude);
                return favorite;
            }
            return null;
        }

        public bool AddFavorite(Favorite place)
        {
            // The date is stamped in UTC just before the insert, and it stays on the caller's
            // object even if Add returns false.
            place.AddedDate = DateTimeOffset.UtcNow;
            return Add(place);
        }

        public void RemoveFavorite(string placeId)
        {
            var realm = Realm.GetInstance();
            // Only the first favorite with this placeId is removed.
            var item = realm.All<Favorite>().FirstOrDefault(p => p.PlaceId == placeId);
            Remove(item);
        }

        public bool RenameFavorite(Favorite place, string newName)
        {
            if (place == null) return false;

            // The rename runs inside Update's write transaction, which is required when place is
            // already stored in Realm.
            Action<Favorite> updateDelegate = (f) =>
            {
                f.UserDefinedName = newName;
            };

            return Update(place, updateDelegate);
        }

        public bool StarFavorite(Favorite place, bool isStar)
        {
            if (place == null) return false;

            Action<Favorite> updateDelegate = (f) =>
            {
                f.IsStar = isStar;
            };

            var success = Update(place, updateDelegate);

			// Other favorites are cleared only after starring succeeds; unstarring touches no
			// other favorite.
			if (success && isStar)
			{
				// This selects every favorite except this one, starred or not, and clears IsStar
				// on each in its own transaction. When every update succeeds, only this place
				// remains starred.
				var otherStarredFavorites = GetAll<Favorite>(x => x.PlaceId != place.PlaceId);

				foreach (var favorite in otherStarredFavorites)
				{
					updateDelegate = (f) =>
					{
						f.IsStar = false;
					};
					Update(favorite, updateDelegate);
				}

			}

			return success;
        }

        RecentSearch HandleMissingRecentSearchTitle(RecentSearch search)
        {
            // A null or empty title falls back to PostalTown. The passed object itself is changed
            // and returned.
            if (string.IsNullOrEmpty(search.Title))
            {
                search.Title = search.PostalTown;
            }
            return search;
        }
    }
}
