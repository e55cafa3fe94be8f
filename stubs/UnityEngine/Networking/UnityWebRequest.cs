// Stand-in for UnityEngine.Networking.UnityWebRequest and its handlers (Unity engine): HTTP over HttpClient, finished on a later frame,
// timed out on the engine's clock.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using StandIn;

namespace UnityEngine.Networking
{
    public class UploadHandler
    {
        internal byte[] data;
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler
    {
        /// <summary>
        /// An internal field in this stub. Unity's DownloadHandler exposes the received bytes
        /// through a public data property.
        /// </summary>
        internal byte[] data;
        public string text { get { return WebTransfer.Text(data); } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }

    public class UnityWebRequest
    {
        public const string kHttpVerbPOST = "POST";

        readonly string url, method;
        readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        WebTransfer transfer;
        /// <summary>
        /// Private here, while Unity's UnityWebRequest has a public responseCode property. Game
        /// code can only see it through isHttpError and error.
        /// </summary>
        long responseCode;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }

        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public int timeout { get; set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }

        public void SetRequestHeader(string name, string value) { headers[name] = value; }

        // The result is taken over at the start of the first frame after the transfer has ended.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation();
            transfer = new WebTransfer(url, method, uploadHandler != null ? uploadHandler.data : null, headers, timeout);
            transfer.seen = () =>
            {
                responseCode = transfer.status;
                error = transfer.status >= 400 ? "HTTP/1.1 " + transfer.status + " " + transfer.reason : transfer.error;
                isNetworkError = transfer.status == 0;
                if (downloadHandler != null) downloadHandler.data = transfer.body;
                op.m_done = true;
            };
            return op;
        }

        public void Abort() { if (transfer != null) transfer.Abort(); }

        public bool isDone { get { return transfer != null && transfer.Seen; } }
    }

    // One HTTP exchange on the thread pool (file: URLs are read from disk), shared by UnityWebRequest and WWW. The main thread
    // notices its end at the start of a frame (Engine.Later), never in the frame it began.
    internal sealed class WebTransfer
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task task;
        readonly float deadline;
        bool aborted;
        internal int status;
        internal byte[] body;
        internal string error, reason;
        internal Action seen;
        internal bool Seen { get; private set; }

        internal WebTransfer(string url, string method, byte[] upload, Dictionary<string, string> headers, int timeoutSeconds)
        {
            // Real time in the host, stepped frames in tests.
            deadline = timeoutSeconds > 0 ? Time.realtimeSinceStartup + timeoutSeconds : float.PositiveInfinity;
            task = Task.Run(() => Run(url, method, upload, new Dictionary<string, string>(headers)));
            Engine.Later(Poll);
        }

        internal bool Ended { get { return task.IsCompleted; } }

        void Poll()
        {
            if (!task.IsCompleted)
            {
                if (Time.realtimeSinceStartup >= deadline) cancel.Cancel();
                Engine.Later(Poll);
                return;
            }
            Seen = true;
            if (seen != null) seen();
        }

        internal void Abort() { aborted = true; cancel.Cancel(); }

        async Task Run(string url, string method, byte[] upload, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
                {
                    body = await System.IO.File.ReadAllBytesAsync(uri.LocalPath, cancel.Token);
                    status = 200;
                    return;
                }
                using (HttpRequestMessage msg = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (upload != null) msg.Content = new ByteArrayContent(upload);
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null) msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (HttpResponseMessage response = await client.SendAsync(msg, cancel.Token))
                    {
                        body = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                        status = (int)response.StatusCode;
                        reason = response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = aborted ? "Request aborted" : e is OperationCanceledException ? "Request timeout" : e is System.IO.IOException ? e.Message : "Cannot connect to destination host";
            }
        }

        internal static string Text(byte[] data)
        {
            if (data == null) return "";
            string s = System.Text.Encoding.UTF8.GetString(data);
            return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
        }
    }
}
