namespace BrasaNix.Services
{
    /// <summary>
    /// Byte cache keyed by string; the lookup key is passed as a url.
    /// </summary>
    public interface ICacheService
    {
        /// <summary>
        ///     Add to Cache
        /// </summary>
        bool AddToCache(string key, byte[] bytes);

        /// <summary>
        ///     Get Item from Cache
        /// </summary>
        byte[] GetCachedBytes(string url);

        /// <summary>
        ///     Purge the Cache
        /// </summary>
        void PurgeCache();
    }
}
