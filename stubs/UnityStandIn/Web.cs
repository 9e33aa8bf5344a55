// Stand-in for the Unity engine's web classes (UnityEngine.WWW, WWWForm, AsyncOperation and
// UnityEngine.Networking.UnityWebRequest). Requests go only through the web stand-in that the
// setting http_proxy names on a loopback address; without it they end at once with an error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal static class Web
    {
        private static HttpClient client;
        private static string clientProxy;

        internal static Task<HttpResponseMessage> Get(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy");
            Uri proxyUri;
            if (string.IsNullOrEmpty(proxy) || !Uri.TryCreate(proxy, UriKind.Absolute, out proxyUri) || !proxyUri.IsLoopback)
            {
                return Task.FromException<HttpResponseMessage>(new HttpRequestException("Cannot resolve destination host (no loopback http_proxy set)"));
            }
            if (proxy != clientProxy)
            {
                client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxyUri), UseProxy = true });
                clientProxy = proxy;
            }
            return client.GetAsync(url);
        }

        internal static string Error(Task<HttpResponseMessage> task)
        {
            if (task.IsFaulted)
            {
                return task.Exception.InnerException.Message;
            }
            return task.Result.IsSuccessStatusCode ? null : (int)task.Result.StatusCode + " " + task.Result.ReasonPhrase;
        }
    }

    public class AsyncOperation : CustomYieldInstruction
    {
        internal Task task;
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
    }

    public class WWW : CustomYieldInstruction
    {
        private readonly Task<HttpResponseMessage> request;
        private string body;

        public WWW(string url) { request = Web.Get(url); }

        public bool isDone { get { return request.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { return isDone ? Web.Error(request) : null; } }

        public string text
        {
            get
            {
                if (body == null && isDone && error == null)
                {
                    body = request.Result.Content.ReadAsStringAsync().Result;
                }
                return body ?? string.Empty;
            }
        }

        /// <summary>Escapes a string for a URL, a space as '+'.</summary>
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    public class WWWForm
    {
        internal readonly List<byte[]> files = new List<byte[]>();

        /// <summary>
        /// Only the bytes are kept, while Unity also sends the field name and file name in the
        /// form.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { files.Add(contents); }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        private Task<HttpResponseMessage> request;

        private UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public AsyncOperation Send()
        {
            request = Web.Get(url);
            return new AsyncOperation { task = request };
        }

        public string GetResponseHeader(string name)
        {
            IEnumerable<string> values = null;
            bool found = request != null && request.IsCompletedSuccessfully
                && (request.Result.Headers.TryGetValues(name, out values) || request.Result.Content.Headers.TryGetValues(name, out values));
            return found ? values.First() : null;
        }

        public void Dispose()
        {
            if (request != null && request.IsCompletedSuccessfully)
            {
                request.Result.Dispose();
            }
        }
    }
}
