/*
 * Hands out one shared HttpClient, created on first access and returned on every later call.
 */
namespace BrasaNix.Helpers
{
    using System.Net.Http;

    public static class GenericHTTPClient
    {
        private static HttpClient httpClient;

        public static HttpClient Instance
        {
            get
            {
                // Created lazily, so no client exists until the first read of Instance.
                if (httpClient == null)
                    httpClient = new HttpClient();

                return httpClient;
            }
        }
    }
}
