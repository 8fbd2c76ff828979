// Stand-in for Unity's WWW: a real HTTP request completed synchronously (HEX_WWW_REDIRECT sends every address to one local server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static HttpClient client;
        static HttpClient Client
        {
            get
            {
                if (client == null)
                    client = new HttpClient(new SocketsHttpHandler { UseProxy = false, ConnectTimeout = TimeSpan.FromSeconds(5) }) { Timeout = TimeSpan.FromSeconds(5) };
                return client;
            }
        }

        byte[] data = new byte[0];
        public string error { get; private set; }
        // As in Unity, a request is not done in the frame it was made; its result is ready all the same.
        int doneFrame;
        public bool isDone { get { return EngineLoop.FrameCount > doneFrame; } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        // The GET runs to its end here (at most ~5 s), so the result is there before game time moves on.
        public WWW(string address)
        {
            try
            {
                var uri = new Uri(address);
                string redirect = Settings.Get("HEX_WWW_REDIRECT", () => "");
                var target = uri;
                if (redirect.Length > 0)
                {
                    var r = new Uri(redirect);
                    target = new UriBuilder(uri) { Scheme = r.Scheme, Host = r.Host, Port = r.Port }.Uri;
                }
                var msg = new HttpRequestMessage(HttpMethod.Get, target);
                if (redirect.Length > 0) msg.Headers.TryAddWithoutValidation("X-Original-Host", uri.Host);
                using (HttpResponseMessage resp = Client.Send(msg))
                {
                    foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in resp.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    responseHeaders["STATUS"] = "HTTP/1.1 " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    using (var ms = new MemoryStream())
                    {
                        resp.Content.ReadAsStream().CopyTo(ms);
                        data = ms.ToArray();
                    }
                    if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e) when (e is TaskCanceledException || e is OperationCanceledException)
            {
                error = "Request timeout";
            }
            catch (Exception e)
            {
                error = "Cannot connect to destination host (" + e.Message + ")";
            }
            finally
            {
                doneFrame = EngineLoop.FrameCount;
            }
        }

        public string text { get { return Encoding.UTF8.GetString(data); } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(data);
                return t;
            }
        }

        // Form encoding as Unity does it: space as '+', other reserved bytes as lower-case %xx.
        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.*!'()".IndexOf(c) >= 0) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
