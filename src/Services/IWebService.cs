/*
 * HTTP access: fetch one object or an observable list from a URL, and post data. The authenticated
 * post returns the raw HttpResponseMessage instead of a parsed object. The generic members accept
 * only reference types, because of the class constraint.
 */
namespace BrasaNix.Services
{
    using System.Collections.ObjectModel;
    using System.Threading.Tasks;
    using System.Net.Http;
    using Microsoft.Maui.Storage;
    public interface IWebService
    {
        Task<T> FetchObject<T>(string url) where T : class;

        Task<ObservableCollection<T>> FetchList<T>(string url) where T : class;

        Task<T> PostObject<T>(string urlString, object data) where T : class;

        Task<HttpResponseMessage> PostObjectWithAuth(string urlString, object data, string authToken);

        string LanguageSuffix();
    }
}
