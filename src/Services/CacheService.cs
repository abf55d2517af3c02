/*
 * Stores downloaded bytes in the default Realm database as BitmapCacheObject records keyed by URL
 * and stamped with the local time they were added, then reads them back by exact URL match. The
 * public methods sit on private generic helpers. Each helper opens the default Realm instance and
 * wraps any write in its own transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrasaNix.Models;
using Realms;

namespace BrasaNix.Services
{
    public class CacheService : ICacheService
    {
        public CacheService()
        {
        }

        /// <summary>
        /// Any exception from the transaction comes back as false instead of being thrown, so
        /// AddToCache callers see a failure only through the return value.
        /// </summary>
        bool Add<T>(T item) where T : RealmObject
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

        void Remove<T>(T item) where T : RealmObject
        {
            var realm = Realm.GetInstance();

            try
            {
                realm.Write(() =>
                {
                    realm.Remove(item);
                });
            }
            catch (Exception ex)
            {
                // A failed removal is only written to the debug output, and the caller carries on
                // as if it succeeded.
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }

        List<T> GetAll<T>() where T : RealmObject
        {
            var realm = Realm.GetInstance();
            var items = realm.All<T>();
            return items.ToList();
        }

        void RemoveAll<T>() where T : RealmObject
        {
            var realm = Realm.GetInstance();

            try
            {
                realm.Write(() =>
                {
                    realm.RemoveAll<T>();
                });
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex.Message);
            }
        }

        public bool AddToCache(string key, byte[] bytes)
        {
            var cacheObject = new BitmapCacheObject { Url = key, Data = bytes, Updated = DateTime.Now };
            return Add(cacheObject);
        }

        public void PurgeCache()
        {
            // The loop walks a list taken before any removal starts, so deleting records does not
            // disturb it. Each record gets its own transaction: three records mean three writes,
            // and one that fails is logged while the rest are still tried.
            foreach (var item in GetAll<BitmapCacheObject>())
                Remove(item);
        }

        public byte[] GetCachedBytes(string url)
        {
            var realm = Realm.GetInstance();
            var obj = realm.All<BitmapCacheObject>()
                       .FirstOrDefault(p => p.Url == url);
            // A missing entry comes back as null rather than an empty array, so callers can tell a
            // miss from a cached zero-length payload.
            if (obj == null)
                return null;
            return obj.Data;
        }
    }
}
