// Stand-in for Freed.Core's REST layer: JSON over HTTP with the bearer token, errors mapped to
// RestException and 204 to NoContentException.
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using global::Freed.Core.ApiBase.BL.Contracts;
using global::Freed.Core.RestApi.BL.Exceptions;
using global::Freed.Core.RestApi.SAL.Requests;
using global::Freed.Core.RestApi.SAL.Responses;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Freed.Core.ApiBase.BL.Contracts
{
    public enum FetchSource
    {
        Remote,
        Cache
    }

    public interface IResponse
    {
        FetchSource Source { get; set; }

        bool Success { get; set; }
    }
}

namespace Freed.Core.RestApi.BL.Exceptions
{
    public class RestException(HttpStatusCode statusCode, string content)
        : Exception($"{(int)statusCode} {statusCode}: {content}")
    {
        public HttpStatusCode StatusCode { get; } = statusCode;

        public string Content { get; } = content;
    }

    public class NoContentException() : RestException(HttpStatusCode.NoContent, string.Empty);

    public static class ExceptionExtensions
    {
        /// <summary>
        /// The REST error inside a task's exception; null when there is none.
        /// </summary>
        public static Exception GetException(this AggregateException exception) =>
            exception?.Flatten().InnerExceptions.FirstOrDefault(e => e is RestException);
    }
}

namespace Freed.Core.RestApi.SAL.Requests
{
    public abstract class RequestBase
    {
        internal abstract object Body { get; }
    }

    public class JsonRequest<T> : RequestBase
    {
        public T Request { get; set; }

        internal override object Body => Request;
    }
}

namespace Freed.Core.RestApi.SAL.Responses
{
    /// <summary>
    /// A single value, sent as {"data": value} or as the bare value.
    /// </summary>
    public class SimpleResponse<T> : IResponse
    {
        [JsonProperty("data")]
        public T Data { get; set; }

        public FetchSource Source { get; set; }

        public bool Success { get; set; }
    }
}

namespace Freed.Core.RestApi.SAL.Contracts
{
    public abstract class BaseRestApi
    {
        private static readonly HttpClient Client = new();
        private static readonly List<WeakReference<BaseRestApi>> Instances = new();

        private string _baseUrl;

        protected BaseRestApi() : this(null)
        {
        }

        protected BaseRestApi(string baseUrl)
        {
            _baseUrl = baseUrl;
            lock (Instances)
                Instances.Add(new WeakReference<BaseRestApi>(this));
        }

        /// <summary>
        /// Points every client at a new endpoint.
        /// </summary>
        public static void UpdateBaseUrls(string baseUrl)
        {
            lock (Instances)
                foreach (var reference in Instances)
                    if (reference.TryGetTarget(out var api))
                        api._baseUrl = baseUrl;
        }

        protected virtual string GetBaseUrl(string baseUrl) => baseUrl;

        protected virtual Task<string> GetToken() => Task.FromResult(string.Empty);

        protected Task<T> Get<T>(string relativeUrl) where T : class => Send<T>(HttpMethod.Get, relativeUrl, null, false);

        protected Task<T> AuthGet<T>(string relativeUrl) where T : class => Send<T>(HttpMethod.Get, relativeUrl, null, true);

        protected Task<T> Post<T>(string relativeUrl, RequestBase request = null) where T : class => Send<T>(HttpMethod.Post, relativeUrl, request, false);

        protected Task<T> AuthPost<T>(string relativeUrl, RequestBase request = null) where T : class => Send<T>(HttpMethod.Post, relativeUrl, request, true);

        protected Task<T> AuthPatch<T>(string relativeUrl, RequestBase request) where T : class => Send<T>(HttpMethod.Patch, relativeUrl, request, true);

        protected Task<T> AuthDelete<T>(string relativeUrl) where T : class => Send<T>(HttpMethod.Delete, relativeUrl, null, true);

        protected Exception GetException(AggregateException exception) => exception.GetException();

        private async Task<T> Send<T>(HttpMethod method, string relativeUrl, RequestBase request, bool authorized) where T : class
        {
            var url = GetBaseUrl(_baseUrl).TrimEnd('/') + "/" + relativeUrl.TrimStart('/');
            using var message = new HttpRequestMessage(method, url);
            if (authorized && await GetToken() is { Length: > 0 } bearer)
                message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", bearer);
            if (request != null)
                message.Content = new StringContent(JsonConvert.SerializeObject(request.Body), Encoding.UTF8, "application/json");

            using var response = await Client.SendAsync(message);
            var content = await response.Content.ReadAsStringAsync();
            if (response.StatusCode == HttpStatusCode.NoContent)
                throw new NoContentException();
            if (!response.IsSuccessStatusCode)
                throw new RestException(response.StatusCode, content);

            var token = string.IsNullOrWhiteSpace(content) ? null : JToken.Parse(content);
            if (token != null && token is not JObject && typeof(T).IsGenericType && typeof(T).GetGenericTypeDefinition() == typeof(SimpleResponse<>))
                token = new JObject { ["data"] = token };
            var result = token == null ? (T)Activator.CreateInstance(typeof(T)) : token.ToObject<T>();
            if (result is IResponse metadata)
            {
                // A body without its own success flag counts as a success.
                if ((token as JObject)?.GetValue("success", StringComparison.OrdinalIgnoreCase) == null)
                    metadata.Success = true;
                metadata.Source = FetchSource.Remote;
            }
            return result;
        }
    }
}
