// Stand-in for the Unity engine: WWW and WWWForm over real HTTP (System.Net.Http)
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
        public byte[] data { get { return Encoding.UTF8.GetBytes(Encode()); } }

        internal string Encode()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> f in m_Fields)
            {
                if (sb.Length > 0) sb.Append('&');
                sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
            }
            return sb.ToString();
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

        readonly string m_Url;
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Texture2D m_Texture;

        public WWW(string url) : this(url, (byte[])null, null) { }
        public WWW(string url, WWWForm form) : this(url, form.data, "application/x-www-form-urlencoded") { }
        public WWW(string url, byte[] postData) : this(url, postData, "application/octet-stream") { }

        WWW(string url, byte[] post, string contentType)
        {
            m_Url = url;
            HttpRequestMessage req = new HttpRequestMessage(post == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (post != null)
            {
                req.Content = new ByteArrayContent(post);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            Task.Run(async () =>
            {
                byte[] body = null;
                string error = null;
                try
                {
                    using (HttpResponseMessage resp = await s_Client.SendAsync(req))
                    {
                        body = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    error = e.InnerException != null ? e.InnerException.Message : e.Message;
                }
                Engine.Post(() =>
                {
                    m_Bytes = body ?? new byte[0];
                    m_Error = error;
                    m_Done = true;
                });
            });
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : 0f; } }
        public string error { get { return m_Error; } }
        public byte[] bytes { get { return m_Bytes; } }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
        public Texture2D texture
        {
            get
            {
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.LoadImage(m_Bytes);
                }
                return m_Texture;
            }
        }
        public override bool keepWaiting { get { return !m_Done; } }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }

        public void Dispose() { }
    }
}
