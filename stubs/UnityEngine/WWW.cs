// Stand-in for UnityEngine.WWW and WWWForm: real HTTP through HttpClient (GET, or a form-urlencoded
// POST with a form), started on a background task by the constructor. The URL first goes through
// Stubs.Tracking.TrackingServer.RouteUrl, which allows only loopback addresses; any other URL
// finishes at once with the error "network unavailable". Redirects are not followed and no proxy is
// used, so nothing but the loopback host is ever contacted. So that runs repeat frame for frame,
// isDone waits for the request to settle (it is on this machine) instead of reading the clock.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Stubs.Tracking;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
    }

    public class WWW : CustomYieldInstruction
    {
        internal const string Unreachable = "network unavailable";
        static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);
        static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false, AllowAutoRedirect = false }) { Timeout = Timeout };

        readonly Task request;
        string errorField;
        byte[] bytesField = new byte[0];
        Texture2D textureField;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            string routed = TrackingServer.RouteUrl(url);
            if (routed == null)
            {
                errorField = Unreachable;
                request = Task.CompletedTask;
                return;
            }
            request = Task.Run(() => Send(routed, form));
        }

        async Task Send(string url, WWWForm form)
        {
            try
            {
                using (HttpResponseMessage response = form == null
                    ? await client.GetAsync(url).ConfigureAwait(false)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false))
                {
                    bytesField = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode) errorField = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                errorField = e is TaskCanceledException ? "Request timeout" : e.GetBaseException().Message;
            }
        }

        /// <summary>Waits for the request to settle (bounded by the client timeout), then true.</summary>
        public bool isDone
        {
            get
            {
                if (!request.IsCompleted) request.Wait(Timeout + TimeSpan.FromSeconds(5));
                return request.IsCompleted;
            }
        }

        public override bool keepWaiting { get { return !isDone; } }

        /// <summary>Null on success; the failure or the non-2xx status otherwise.</summary>
        public string error { get { return isDone ? errorField : null; } }

        /// <summary>A texture of the PNG's size (from its IHDR header); 1x1 for anything else.</summary>
        public Texture2D texture
        {
            get
            {
                if (!isDone) return null;
                if (textureField == null)
                {
                    byte[] b = bytesField;
                    bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G'
                        && b[12] == 'I' && b[13] == 'H' && b[14] == 'D' && b[15] == 'R';
                    textureField = png ? new Texture2D(BigEndian(b, 16), BigEndian(b, 20)) : new Texture2D(1, 1);
                }
                return textureField;
            }
        }

        static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
    }
}
