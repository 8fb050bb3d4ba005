// Stand-in for the Unity engine (UnityEngine.WWW, WWWForm, Caching): a download that a coroutine can wait on.
// Over file:// it reads the file; over http:// and https:// it sends a GET, or a POST of the form, with HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        volatile bool m_Done;
        volatile float m_Progress;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        AssetBundle m_AssetBundle;
        readonly string m_Url;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            m_Url = url;
            int end = url.IndexOf("://", StringComparison.Ordinal);
            string scheme = end < 0 ? "" : url.Substring(0, end).ToLowerInvariant();
            if (scheme == "http" || scheme == "https") Task.Run(() => Fetch(form));
            else
            {
                try
                {
                    // a file inside the app package (jar:file://<dataPath>!/assets/...) is one of the StreamingAssets
                    int package = url.IndexOf("!/assets/", StringComparison.Ordinal);
                    // Unity on Android reads a jar:file URL from inside the APK. Here the part
                    // after "!/assets/" is read as a plain file under
                    // Application.streamingAssetsPath.
                    if (scheme.StartsWith("jar:") && package >= 0)
                        m_Bytes = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, url.Substring(package + 9)));
                    else if (scheme != "file") throw new NotSupportedException("unsupported URL");
                    else m_Bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(end + 3)));
                }
                catch (Exception e) { m_Error = e.Message; }
                m_Done = true;
            }
        }

        async Task Fetch(WWWForm form)
        {
            try
            {
                var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, m_Url);
                if (form != null)
                {
                    request.Content = new ByteArrayContent(form.data);
                    foreach (var header in form.headers)
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value)) request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
                using (HttpResponseMessage response = await s_Client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, m_Cancel.Token))
                {
                    long length = response.Content.Headers.ContentLength ?? -1;
                    var received = new MemoryStream();
                    using (Stream stream = await response.Content.ReadAsStreamAsync(m_Cancel.Token))
                    {
                        var chunk = new byte[65536];
                        for (int n; (n = await stream.ReadAsync(chunk, 0, chunk.Length, m_Cancel.Token)) > 0;)
                        {
                            received.Write(chunk, 0, n);
                            if (length > 0) m_Progress = (float)received.Length / length;
                        }
                    }
                    m_Bytes = received.ToArray();
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { m_Error = e.Message; }
            m_Done = true;
        }

        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : m_Progress; } }
        // null while the download runs and when it succeeded
        public string error { get { return m_Done ? m_Error : null; } }
        public byte[] bytes { get { return m_Done ? m_Bytes : new byte[0]; } }
        public string text { get { return AssetFiles.Text(bytes); } }
        public AssetBundle assetBundle
        {
            get
            {
                if (m_AssetBundle == null && m_Done && m_Error == null)
                    m_AssetBundle = new AssetBundle(Path.GetFileNameWithoutExtension(m_Url.Split('?')[0]), m_Bytes);
                return m_AssetBundle;
            }
        }
        public override bool keepWaiting { get { return !m_Done; } }

        public void Dispose() { m_Cancel.Cancel(); }

        public static string EscapeURL(string s, Encoding e = null) { return HttpUtility.UrlEncode(s, e ?? Encoding.UTF8); }
        public static string UnEscapeURL(string s, Encoding e = null) { return HttpUtility.UrlDecode(s, e ?? Encoding.UTF8); }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); } }
        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
