// Stand-in for UnityEngine.WWW (Unity engine): a GET, or a POST of bytes with headers, over HttpClient; a coroutine waiting on it resumes on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebTransfer transfer;

        public WWW(string url) { transfer = new WebTransfer(url, "GET", null, new Dictionary<string, string>(), 0); }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Dictionary<string, string> h = new Dictionary<string, string>(headers ?? new Dictionary<string, string>(), StringComparer.OrdinalIgnoreCase);
            if (!h.ContainsKey("Content-Type")) h["Content-Type"] = "application/x-www-form-urlencoded";
            transfer = new WebTransfer(url, "POST", postData ?? new byte[0], h, 0);
        }

        // True as soon as the transfer has ended, so a loop polling it finishes; a coroutine waits a frame more.
        public bool isDone { get { return transfer.Ended; } }
        public override bool keepWaiting { get { return !transfer.Seen; } }

        public string error
        {
            get
            {
                if (!isDone) return null;
                return transfer.status >= 400 ? transfer.status + " " + transfer.reason : transfer.error;
            }
        }

        public string text { get { return isDone ? WebTransfer.Text(transfer.body) : ""; } }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (isDone && transfer.body != null) texture.LoadImage(transfer.body);
        }

        public void Dispose() { if (!isDone) transfer.Abort(); }
    }
}
