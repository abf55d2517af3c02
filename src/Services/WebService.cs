using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using BrasaNix.Helpers;
using Microsoft.Maui.Storage;
using Newtonsoft.Json;

namespace BrasaNix.Services
{
    /// <summary>
    /// Reads and posts JSON through the shared HttpClient. Failures never throw to the caller:
    /// FetchObject and PostObject give null, FetchList an empty list.
    /// </summary>
    public class WebService : IWebService
    {
        public WebService()
        {
        }

        static HttpClient Client => GenericHTTPClient.Instance;

        public Task<T> FetchObject<T>(string url) where T : class
        {
            return Read<T>(() => Client.GetAsync(url));
        }

        public async Task<ObservableCollection<T>> FetchList<T>(string url) where T : class
        {
            var list = await FetchObject<ObservableCollection<T>>(url);
            return list ?? new ObservableCollection<T>();
        }

        public Task<T> PostObject<T>(string urlString, object data) where T : class
        {
            return Read<T>(() => Client.PostAsync(urlString, JsonContent(data)));
        }

        /// <summary>
        /// The answer's JSON as T; null when the answer is not a success or the call fails.
        /// </summary>
        static async Task<T> Read<T>(Func<Task<HttpResponseMessage>> send) where T : class
        {
            try
            {
                var response = await send();
                if (!response.IsSuccessStatusCode)
                    return null;

                var json = await response.Content.ReadAsStringAsync();
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The token goes on this one request only, not on the shared client. When the call
        /// itself fails (no network, refused), a 503 response is returned instead of null.
        /// </summary>
        public async Task<HttpResponseMessage> PostObjectWithAuth(string urlString, object data, string authToken)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, urlString)
            {
                Content = JsonContent(data)
            };
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", authToken);

            try
            {
                return await Client.SendAsync(request);
            }
            catch (Exception ex)
            {
                return new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) { ReasonPhrase = ex.Message };
            }
        }

        /// <summary>
        /// "sv/" or "en/", as saved by the language setting; Swedish until one is saved.
        /// </summary>
        public string LanguageSuffix()
        {
            return Preferences.Get(Constants.Preferences.UrlLanguage, "sv/");
        }

        static StringContent JsonContent(object data)
        {
            return new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }
    }
}
