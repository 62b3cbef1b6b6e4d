// Stand-in for the Unity engine's WWW: a real HTTP request (GET, or POST with a WWWForm's fields)
// that reports isDone, error and text.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        /// <summary>
        /// The encoding is ignored here; Unity's WWWForm uses it to encode the value.
        /// </summary>
        public void AddField(string fieldName, string value, Encoding e) { AddField(fieldName, value); }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;

        public string url { get; private set; }
        public string error { get; private set; }
        public string text { get; private set; } = string.Empty;
        public bool isDone { get { return task.IsCompleted; } }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Run(form);
        }

        async Task Run(WWWForm form)
        {
            try
            {
                HttpResponseMessage response = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
                text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception ex)
            {
                error = ex.InnerException?.Message ?? ex.Message;
            }
        }

        /// <summary>Waits for the answer, at most that long; true when it has come.</summary>
        internal bool WaitDone(int milliseconds) { return task.Wait(milliseconds); }

        public void Dispose() { }
    }
}
