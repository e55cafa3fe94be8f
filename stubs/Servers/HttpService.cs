// A small HTTP/1.1 server on 127.0.0.1 for the web services the game calls: one request per connection
// (Content-Length bodies), answered and closed.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Servers
{
    public sealed class HttpRequest
    {
        public string Method, Path;
        public readonly Dictionary<string, string> Query = new Dictionary<string, string>();
        public readonly Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];

        public string Text { get { return Encoding.UTF8.GetString(Body); } }
        public string Header(string name) { return Headers.TryGetValue(name, out string v) ? v : null; }
        public string Arg(string name) { return Query.TryGetValue(name, out string v) ? v : null; }
        // The address the client reached us by, for links back to this server.
        public string BaseUrl { get { return "http://" + (Header("Host") ?? "localhost"); } }
    }

    public sealed class HttpReply
    {
        public int Status;
        public string ContentType;
        public byte[] Body;

        public HttpReply(int status, string contentType, byte[] body) { Status = status; ContentType = contentType; Body = body; }
        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        public static HttpReply Json(int status, JsonNode json, string contentType = "application/json; charset=utf-8")
        {
            return new HttpReply(status, contentType, Encoding.UTF8.GetBytes(json.ToJsonString(Plain)));
        }
        public static HttpReply Text(int status, string text) { return new HttpReply(status, "text/plain; charset=utf-8", Encoding.UTF8.GetBytes(text + "\n")); }
    }

    public abstract class HttpService : LoopbackServer
    {
        protected abstract HttpReply Handle(HttpRequest request);

        protected override void Accepted(TcpClient client)
        {
            Task.Run(() => Serve(client));
        }

        void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    client.ReceiveTimeout = 30000;
                    NetworkStream stream = client.GetStream();
                    HttpRequest request = Read(stream);
                    if (request == null)
                    {
                        return;
                    }
                    HttpReply reply;
                    try
                    {
                        reply = Handle(request);
                    }
                    catch (Exception e)
                    {
                        reply = HttpReply.Text(500, "Internal Server Error: " + e.Message);
                    }
                    string head = "HTTP/1.1 " + reply.Status + " " + Reason(reply.Status) + "\r\nContent-Type: " + reply.ContentType
                        + "\r\nContent-Length: " + reply.Body.Length + "\r\nConnection: close\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(head));
                    if (request.Method != "HEAD")
                    {
                        stream.Write(reply.Body);
                    }
                }
                catch (IOException) { }
            }
        }

        static HttpRequest Read(NetworkStream stream)
        {
            List<byte> head = new List<byte>();
            while (head.Count < 4 || head[head.Count - 1] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 3] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0 || head.Count > 65536)
                {
                    return null;
                }
                head.Add((byte)b);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
            string[] first = lines[0].Split(' ');
            if (first.Length != 3)
            {
                return null;
            }
            HttpRequest request = new HttpRequest { Method = first[0] };
            string target = first[1];
            int q = target.IndexOf('?');
            request.Path = Uri.UnescapeDataString(q < 0 ? target : target.Substring(0, q));
            if (q >= 0)
            {
                foreach (string pair in target.Substring(q + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    int eq = pair.IndexOf('=');
                    string key = Unescape(eq < 0 ? pair : pair.Substring(0, eq));
                    request.Query[key] = eq < 0 ? "" : Unescape(pair.Substring(eq + 1));
                }
            }
            for (int i = 1; i < lines.Length && lines[i].Length > 0; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                {
                    request.Headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
                }
            }
            if (string.Equals(request.Header("Expect"), "100-continue", StringComparison.OrdinalIgnoreCase))
            {
                stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
            }
            // Only a Content-Length body is read. A body sent with chunked Transfer-Encoding,
            // which HTTP/1.1 servers must accept, is treated here as if the request had no body.
            if (int.TryParse(request.Header("Content-Length"), out int length) && length > 0)
            {
                request.Body = new byte[length];
                stream.ReadExactly(request.Body);
            }
            return request;
        }

        static string Unescape(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

        static string Reason(int status)
        {
            switch (status)
            {
                case 200: return "OK";
                case 400: return "Bad Request";
                case 401: return "Unauthorized";
                case 404: return "Not Found";
                case 405: return "Method Not Allowed";
                default: return status >= 500 ? "Internal Server Error" : "Status";
            }
        }

        // A plain w x h image of one colour in the engine stand-in's image format (what its Texture2D.LoadImage
        // reads): "SIMG", int32 width, int32 height, then the deflated RGB bytes.
        public static byte[] Image(int width, int height, string seed)
        {
            int hash = 17;
            foreach (char c in seed)
            {
                hash = hash * 31 + c;
            }
            byte[] rgb = new byte[width * height * 3];
            for (int i = 0; i < rgb.Length; i++)
            {
                rgb[i] = (byte)(hash >> (i % 3 * 8));
            }
            MemoryStream ms = new MemoryStream();
            ms.Write(Encoding.ASCII.GetBytes("SIMG"));
            ms.Write(BitConverter.GetBytes(width));
            ms.Write(BitConverter.GetBytes(height));
            using (DeflateStream z = new DeflateStream(ms, CompressionLevel.Optimal, true))
            {
                z.Write(rgb);
            }
            return ms.ToArray();
        }
    }
}
