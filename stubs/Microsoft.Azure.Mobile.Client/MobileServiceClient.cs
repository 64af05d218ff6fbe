// Stand-in for Microsoft.Azure.Mobile.Client (not served here): a real HTTP client for the backend's custom
// APIs. InvokeApiAsync POSTs the JSON body, or GETs with the query parameters, to {backend}api/{apiName},
// returns the JSON answer and throws on a failed status.
using System.Net.Http;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Microsoft.WindowsAzure.MobileServices
{
    public class MobileServiceClient
    {
        static readonly HttpClient Http = new HttpClient();

        public MobileServiceClient(string mobileAppUri) => MobileAppUri = new Uri(mobileAppUri);

        public Uri MobileAppUri { get; }

        public IMobileServiceTable<T> GetTable<T>() => new MobileServiceTable<T>();

        public Task<JToken> InvokeApiAsync(string apiName, JToken body) =>
            Send(new HttpRequestMessage(HttpMethod.Post, new Uri(MobileAppUri, "api/" + apiName))
            {
                Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json"),
            });

        public Task<JToken> InvokeApiAsync(string apiName, HttpMethod method, IDictionary<string, string> parameters)
        {
            var query = string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value ?? "")));
            return Send(new HttpRequestMessage(method, new Uri(MobileAppUri, "api/" + apiName + "?" + query)));
        }

        static async Task<JToken> Send(HttpRequestMessage request)
        {
            using var response = await Http.SendAsync(request);
            var text = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
                throw new HttpRequestException($"{(int)response.StatusCode} {request.Method} {request.RequestUri}: {text}");
            return text.Length == 0 ? null : JToken.Parse(text);
        }

        class MobileServiceTable<T> : IMobileServiceTable<T>
        {
        }
    }

    public interface IMobileServiceTable<T>
    {
    }
}

namespace Microsoft.WindowsAzure.MobileServices.Sync
{
}
