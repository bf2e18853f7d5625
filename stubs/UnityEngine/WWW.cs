// Stand-in for the Unity engine (headless): WWW and WWWForm (real HTTP on a background task; GAME_URL_MAP rewrites URLs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<Tuple<string, byte[], string, string>> files = new List<Tuple<string, byte[], string, string>>();

        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));

        public void AddBinaryData(string fieldName, byte[] contents) => AddBinaryData(fieldName, contents, "file.dat", "application/octet-stream");

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
            => files.Add(Tuple.Create(fieldName, contents ?? new byte[0], fileName ?? "file.dat", mimeType ?? "application/octet-stream"));

        internal HttpContent Content()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            MultipartFormDataContent m = new MultipartFormDataContent();
            foreach (var f in fields) m.Add(new StringContent(f.Value), f.Key);
            foreach (var f in files)
            {
                ByteArrayContent b = new ByteArrayContent(f.Item2);
                b.Headers.TryAddWithoutValidation("Content-Type", f.Item4);
                m.Add(b, f.Item1, f.Item3);
            }
            return m;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(3) }) { Timeout = TimeSpan.FromSeconds(30) };
        private static readonly List<Task> pending = new List<Task>();

        private volatile bool done;
        private string m_Error;
        private byte[] m_Bytes;
        private readonly Task task;

        public readonly string url;

        public WWW(string url) : this(url, null, null, null)
        {
        }

        public WWW(string url, WWWForm form) : this(url, form, null, null)
        {
        }

        public WWW(string url, byte[] postData) : this(url, null, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url, null, postData, headers)
        {
        }

        private WWW(string url, WWWForm form, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            string target = MapUrl(url);
            task = Task.Run(() => Fetch(target, form, postData, headers));
            lock (pending) pending.Add(task);
        }

        internal static string MapUrl(string url)
        {
            string map = Environment.GetEnvironmentVariable("GAME_URL_MAP");
            if (string.IsNullOrEmpty(map) || url == null) return url;
            foreach (string pair in map.Split(','))
            {
                int eq = pair.IndexOf('=');
                if (eq <= 0) continue;
                string from = pair.Substring(0, eq).Trim();
                if (url.StartsWith(from, StringComparison.Ordinal)) return pair.Substring(eq + 1).Trim() + url.Substring(from.Length);
            }
            return url;
        }

        // Called by the frame loop: lets requests started so far finish (up to a few real seconds) so runs stay repeatable.
        internal static void AwaitPending()
        {
            Task[] tasks;
            lock (pending)
            {
                tasks = pending.ToArray();
                pending.Clear();
            }
            if (tasks.Length > 0) Task.WaitAll(tasks, TimeSpan.FromSeconds(5));
        }

        private async Task Fetch(string target, WWWForm form, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = Uri.UnescapeDataString(target.Substring("file://".Length));
                    if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                    else m_Error = "Couldn't open file " + path;
                    return;
                }
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    m_Error = "Cannot resolve destination host";
                    return;
                }
                // The player reaches this machine only: GAME_URL_MAP points the game's hosts here.
                if (!new Uri(target).IsLoopback)
                {
                    m_Error = "Cannot connect to " + new Uri(target).Host + ": not mapped to this machine by GAME_URL_MAP";
                    return;
                }
                HttpContent content = form != null ? form.Content() : postData != null ? new ByteArrayContent(postData) : null;
                if (content != null && form == null) content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                using (HttpRequestMessage request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, target) { Content = content })
                {
                    if (headers != null)
                    {
                        foreach (var h in headers)
                        {
                            if (request.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
                            if (content == null) continue;
                            content.Headers.Remove(h.Key);
                            content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        m_Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                m_Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            finally
            {
                done = true;
            }
        }

        public override bool keepWaiting => !done;

        public bool isDone => done;

        /// <summary>
        /// Progress here is only 0 until the request ends and 1 after it, whereas Unity's WWW
        /// reports fractions in between while a download runs.
        /// </summary>
        public float progress => done ? 1f : 0f;

        public string error => done ? m_Error : null;

        public byte[] bytes => done && m_Bytes != null ? m_Bytes : new byte[0];

        public string text => Encoding.UTF8.GetString(bytes);

        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(2, 2);
                t.LoadImage(bytes);
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D tex) => tex?.LoadImage(bytes);

        public void Dispose()
        {
        }
    }
}
