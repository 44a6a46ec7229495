// Stand-in for the game's tracking web server (http://api.example/api/StickmanAndZombie): a small
// loopback HTTP server that records each request and answers every POST with a JSON success body.
// The host starts it and points the game's tracking host at it through TRACKING_API_HOST.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs.Tracking
{
    /// <summary>One request as the server received it.</summary>
    public sealed class TrackedRequest
    {
        public TrackedRequest(string method, IReadOnlyDictionary<string, string> form)
        {
            Method = method;
            Form = form;
        }

        public string Method { get; }
        /// <summary>Fields of an application/x-www-form-urlencoded body, decoded; empty otherwise.</summary>
        public IReadOnlyDictionary<string, string> Form { get; }
    }

    public sealed class TrackingServer : IDisposable
    {
        /// <summary>The host the game's code posts to.</summary>
        public const string GameHost = "http://api.example/";
        /// <summary>The environment variable holding the host that replaces GameHost, e.g. "http://127.0.0.1:5123".</summary>
        public const string HostVariable = "TRACKING_API_HOST";
        /// <summary>The body of every answer to a POST.</summary>
        public const string SuccessBody = "{\"status\":\"success\",\"code\":0}";

        private readonly object gate = new object();
        private readonly List<TrackedRequest> requests = new List<TrackedRequest>();
        private HttpListener listener;
        private Thread loop;

        /// <summary>The value of TRACKING_API_HOST, or null when it is unset or empty.</summary>
        public static string HostOverride
        {
            get
            {
                string host = Environment.GetEnvironmentVariable(HostVariable);
                return string.IsNullOrWhiteSpace(host) ? null : host.Trim();
            }
        }

        /// <summary>
        /// For the WWW stand-in: the URL to contact for url, or null when it must not be contacted.
        /// A URL under GameHost goes to HostOverride; only loopback addresses (127.0.0.1, ::1,
        /// localhost) are ever returned, so nothing leaves the machine.
        /// </summary>
        public static string RouteUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (url.StartsWith(GameHost, StringComparison.OrdinalIgnoreCase))
            {
                string host = HostOverride;
                if (host == null) return null;
                url = host.TrimEnd('/') + "/" + url.Substring(GameHost.Length);
            }
            return Uri.TryCreate(url, UriKind.Absolute, out Uri uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                && uri.IsLoopback ? uri.AbsoluteUri : null;
        }

        /// <summary>A snapshot of the requests received so far, oldest first.</summary>
        public IReadOnlyList<TrackedRequest> Requests
        {
            get { lock (gate) return requests.ToArray(); }
        }

        /// <summary>Starts listening on a free port of 127.0.0.1 and returns the base URL.</summary>
        public string Start()
        {
            if (listener != null) throw new InvalidOperationException("The tracking server is already running.");
            for (int attempt = 0; ; attempt++)
            {
                string url = "http://127.0.0.1:" + FreePort() + "/";
                var candidate = new HttpListener();
                candidate.Prefixes.Add(url);
                try
                {
                    candidate.Start();
                }
                catch (HttpListenerException) when (attempt < 5)
                {
                    candidate.Close();
                    continue; // the port was taken in between; try another
                }
                listener = candidate;
                loop = new Thread(() => Serve(candidate)) { IsBackground = true, Name = "TrackingServer" };
                loop.Start();
                return url;
            }
        }

        /// <summary>Stops listening. The recorded requests stay readable.</summary>
        public void Stop()
        {
            HttpListener running = listener;
            if (running == null) return;
            listener = null;
            running.Close();
            loop.Join(TimeSpan.FromSeconds(5));
            loop = null;
        }

        public void Dispose() => Stop();

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private void Serve(HttpListener running)
        {
            while (running.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = running.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context);
                }
                catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
                {
                    // the client went away; nothing to answer
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body;
            using (var reader = new StreamReader(request.InputStream, request.ContentEncoding ?? Encoding.UTF8))
                body = reader.ReadToEnd();
            bool isForm = request.ContentType != null
                && request.ContentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase);
            var form = isForm ? DecodeForm(body) : new Dictionary<string, string>();
            lock (gate) requests.Add(new TrackedRequest(request.HttpMethod, form));

            HttpListenerResponse response = context.Response;
            bool isPost = request.HttpMethod == "POST";
            response.StatusCode = isPost ? 200 : 405;
            byte[] bytes = Encoding.UTF8.GetBytes(isPost ? SuccessBody : "{\"status\":\"error\",\"message\":\"POST only\"}");
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private static Dictionary<string, string> DecodeForm(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
                form[name] = value;
            }
            return form;
        }
    }
}
