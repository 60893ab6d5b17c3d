// Stand-in for Unity's WWW (a real HTTP GET over HttpClient, errors in Unity's words) and Ping.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        volatile bool done;
        readonly string url;
        public string text { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return done; } }

        public WWW(string url)
        {
            this.url = url;
            Task.Run(Fetch);
        }

        // The proxy of the standard http_proxy setting takes an https URL as plain http.
        async Task Fetch()
        {
            try
            {
                Uri uri = new Uri(url);
                Uri plain = new UriBuilder(uri) { Scheme = "http", Port = uri.IsDefaultPort ? -1 : uri.Port }.Uri;
                if (uri.Scheme == Uri.UriSchemeHttps && !HttpClient.DefaultProxy.IsBypassed(plain)) uri = plain;
                using (HttpClient client = new HttpClient())
                using (HttpResponseMessage response = await client.GetAsync(uri))
                {
                    text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (HttpRequestException e)
            {
                error = e.HttpRequestError == HttpRequestError.NameResolutionError ? "Cannot resolve destination host" : "Cannot connect to destination host";
            }
            done = true;
        }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }

    // Sends nothing: its only caller, Login.CheckForConnection, is never started.
    public class Ping
    {
        public Ping(string address) { }
        public bool isDone { get { return false; } }
    }
}
