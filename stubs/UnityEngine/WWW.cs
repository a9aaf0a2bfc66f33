// Stand-in for UnityEngine.WWW and WWWForm: real HTTP requests; the setting GAME_SERVER (e.g. http://127.0.0.1:5080)
// points every URL the game names at this machine, keeping its path and query. Without it there is no network.
// As in Unity, a request is done from the frame after its answer came, never in the frame that asked.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return new FormUrlEncodedContent(m_Fields).ReadAsByteArrayAsync().Result; } }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        static int s_Pending;
        /// <summary>Requests still waiting for their answer.</summary>
        internal static int Pending { get { return s_Pending; } }
        readonly Task m_Task;
        volatile bool m_Done;
        volatile int m_AnswerFrame;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form) : this(url, form == null ? null : new FormUrlEncodedContent(form.m_Fields)) { }
        public WWW(string url, byte[] postData) : this(url, postData == null ? null : new ByteArrayContent(postData)) { }
        WWW(string url, HttpContent content)
        {
            this.url = url;
            m_AnswerFrame = Time.frameCount;
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            Uri uri;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                m_Error = "Could not resolve host";
                m_Done = true;
                return;
            }
            string target = server.TrimEnd('/') + uri.PathAndQuery;
            Interlocked.Increment(ref s_Pending);
            m_Task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage r = content == null ? await s_Client.GetAsync(target) : await s_Client.PostAsync(target, content);
                    m_Bytes = await r.Content.ReadAsByteArrayAsync();
                    if (!r.IsSuccessStatusCode) m_Error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { m_Error = e.Message; }
                m_AnswerFrame = Time.frameCount;
                m_Done = true;
                Interlocked.Decrement(ref s_Pending);
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return m_Done && Time.frameCount > m_AnswerFrame; } }
        /// <summary>
        /// Jumps from 0 to 1 in this stub, unlike Unity, which reports fractional download
        /// progress.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_Error : null; } }
        public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
        public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
        /// <summary>
        /// Gives a new empty texture whatever was downloaded, unlike Unity, which decodes the
        /// answer as a PNG or JPEG image.
        /// </summary>
        public Texture2D texture { get { return new Texture2D(); } }
        /// <summary>
        /// Does nothing here, whereas Unity's Dispose aborts a request still running and frees its
        /// resources.
        /// </summary>
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}
