// Stand-in for the Unity engine's web requests (not the engine): only what the project's scripts use; requests finish before the call returns.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    internal static class Http
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        internal static (string text, string error) Send(Func<HttpRequestMessage> makeRequest)
        {
            try
            {
                using var request = makeRequest();
                using var response = client.Send(request);
                var text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                return (text, response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e) { return ("", e.Message); }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; }
        public string text { get; }
        public string error { get; }
        public bool isDone => true;
        public override bool keepWaiting => false;

        public WWW(string url)
        {
            this.url = url;
            (text, error) = Http.Send(() => new HttpRequestMessage(HttpMethod.Get, url));
        }

        public void Dispose() { }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        WWWForm form;
        public string url { get; set; }
        public string method { get; set; } = "GET";
        /// <summary>
        /// Kept but never read: the request goes out the same whatever it holds, while in Unity it
        /// chooses chunked transfer encoding for the upload.
        /// </summary>
        public bool chunkedTransfer { get; set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Post(string uri, WWWForm form) => new UnityWebRequest { url = uri, method = "POST", form = form };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string text;
            (text, error) = Http.Send(() => new HttpRequestMessage(new HttpMethod(method), url)
            {
                Content = form == null ? null : new FormUrlEncodedContent(form.fields)
            });
            downloadHandler.text = text;
            return new UnityWebRequestAsyncOperation();
        }

        /// <summary>
        /// Empty here; Unity's Dispose frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }
}
