// Stand-in for Unity's WWW and WWWForm: a real HTTP request completed synchronously (HEX_WWW_REDIRECT sends every address to one local server).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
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
        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public float progress { get { return isDone ? 1f : 0f; } }
        public float uploadProgress { get { return isDone ? 1f : 0f; } }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url) { Request(url, null, null); }
        public WWW(string url, WWWForm form) { Request(url, form.data, form.headers); }
        public WWW(string url, byte[] postData) { Request(url, postData, null); }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) { Request(url, postData, headers); }

        void Request(string address, byte[] post, Dictionary<string, string> headers)
        {
            url = address;
            try
            {
                var uri = new Uri(address);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                string redirect = Settings.Get("HEX_WWW_REDIRECT", () => "");
                var target = uri;
                if (redirect.Length > 0)
                {
                    var r = new Uri(redirect);
                    target = new UriBuilder(uri) { Scheme = r.Scheme, Host = r.Host, Port = r.Port }.Uri;
                }
                var msg = new HttpRequestMessage(post != null ? HttpMethod.Post : HttpMethod.Get, target);
                if (redirect.Length > 0) msg.Headers.TryAddWithoutValidation("X-Original-Host", uri.Host);
                if (post != null) msg.Content = new ByteArrayContent(post);
                if (headers != null)
                    foreach (var kv in headers)
                        if (!msg.Headers.TryAddWithoutValidation(kv.Key, kv.Value) && msg.Content != null) msg.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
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
                isDone = true;
            }
        }

        public byte[] bytes { get { return data; } }
        public int bytesDownloaded { get { return data.Length; } }
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(data);
                return t;
            }
        }
        public Texture2D textureNonReadable { get { return texture; } }
        public AudioClip GetAudioClip() { return new AudioClip { name = url }; }
        public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(data); }
        public void Dispose() { }

        public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
        public static string EscapeURL(string s, Encoding e)
        {
            if (s == null) return null;
            var sb = new StringBuilder();
            foreach (byte b in e.GetBytes(s))
            {
                char c = (char)b;
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || "-_.*!'()".IndexOf(c) >= 0) sb.Append(c);
                else if (c == ' ') sb.Append('+');
                else sb.Append('%').Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
        public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
        public static string UnEscapeURL(string s, Encoding e) { return s == null ? null : Uri.UnescapeDataString(s.Replace('+', ' ')); }
    }

    public class WWWForm
    {
        readonly List<string> fields = new List<string>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public void AddField(string fieldName, string value) { fields.Add(WWW.EscapeURL(fieldName) + "=" + WWW.EscapeURL(value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public void AddBinaryData(string fieldName, byte[] contents) { AddField(fieldName, Convert.ToBase64String(contents)); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType) { AddBinaryData(fieldName, contents); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
    }
}
