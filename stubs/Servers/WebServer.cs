// The small web APIs the game posts to, state in memory: a mailing list's members endpoint
// (POST/GET /3.0/lists/LIST/members/, MailChimp's shape) and a GIF search's translate endpoint
// (GET /v1/gifs/translate?api_key=KEY&s=PHRASE&rating=G, Giphy's shape) whose clips it serves at /media/ID/200.mp4.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Servers
{
    public sealed class WebServer : HttpService
    {
        const int ClipSize = 200;
        static readonly string[] MemberStates = { "subscribed", "unsubscribed", "cleaned", "pending", "transactional" };
        static readonly string[] Ratings = { "y", "g", "pg", "pg-13", "r" };

        // list id -> members
        readonly Dictionary<string, List<JsonObject>> _lists = new Dictionary<string, List<JsonObject>>();

        protected override HttpReply Handle(HttpRequest request)
        {
            Match list = Regex.Match(request.Path, "^/3\\.0/lists/([^/]+)/members/?$");
            if (list.Success)
            {
                lock (_lists)
                {
                    return Members(request, list.Groups[1].Value);
                }
            }
            if (request.Path == "/v1/gifs/translate" && request.Method == "GET")
            {
                return Translate(request);
            }
            Match media = Regex.Match(request.Path, "^/media/([0-9a-f]+)/" + ClipSize + "\\.(mp4|gif)$");
            if (media.Success && request.Method == "GET")
            {
                return new HttpReply(200, "application/octet-stream", Image(ClipSize, ClipSize, media.Groups[1].Value));
            }
            return HttpReply.Text(404, "Not Found");
        }

        // Mailing list

        HttpReply Members(HttpRequest request, string listId)
        {
            string auth = request.Header("Authorization") ?? "";
            string key = auth.StartsWith("apikey ", StringComparison.OrdinalIgnoreCase) ? auth.Substring(7).Trim()
                : auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase) ? BasicPassword(auth.Substring(6).Trim()) : "";
            // Any non-empty key passes here, unlike the real mailing-list API, which answers 401
            // for a key it does not know.
            if (string.IsNullOrEmpty(key))
            {
                return Problem(401, "API Key Missing", "Your request did not include an API key.");
            }
            // An unknown list id quietly gets a new empty list here, whereas the real API answers
            // 404 for a list that does not exist.
            if (!_lists.TryGetValue(listId, out List<JsonObject> members))
            {
                _lists[listId] = members = new List<JsonObject>();
            }
            if (request.Method == "GET")
            {
                // Every member comes back in one response here; the real API pages this list, ten
                // members by default, through count and offset.
                JsonArray all = new JsonArray(members.Select(m => m.DeepClone()).ToArray());
                return HttpReply.Json(200, new JsonObject { ["members"] = all, ["list_id"] = listId, ["total_items"] = members.Count });
            }
            if (request.Method != "POST")
            {
                return Problem(405, "Method Not Allowed", "The requested method and resource are not compatible.");
            }
            JsonObject body;
            try
            {
                body = JsonNode.Parse(request.Text) as JsonObject;
            }
            catch (JsonException)
            {
                body = null;
            }
            if (body == null)
            {
                return Problem(400, "JSON Parse Error", "We encountered an unspecified JSON parsing error.");
            }
            string email = (body["email_address"] as JsonValue)?.ToString().Trim() ?? "";
            string status = (body["status"] as JsonValue)?.ToString() ?? "";
            if (!Regex.IsMatch(email, @"^[^@\s""(),:;<>\[\]\\]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)*\.[A-Za-z]{2,}$"))
            {
                return Problem(400, "Invalid Resource", "Please provide a valid email address.");
            }
            if (!MemberStates.Contains(status))
            {
                return Problem(400, "Invalid Resource", "The resource submitted could not be validated. Status must be one of: " + string.Join(", ", MemberStates) + ".");
            }
            if (members.Any(m => string.Equals((string)m["email_address"], email, StringComparison.OrdinalIgnoreCase)))
            {
                return Problem(400, "Member Exists", email + " is already a list member. Use PUT to insert or update list members.");
            }
            JsonObject member = new JsonObject
            {
                ["id"] = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(email.ToLowerInvariant()))).ToLowerInvariant(),
                ["email_address"] = email, ["unique_email_id"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(5)).ToLowerInvariant(),
                ["status"] = status, ["interests"] = body["interests"] is JsonObject interests ? interests.DeepClone() : new JsonObject(),
                ["timestamp_signup"] = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss'+00:00'"), ["list_id"] = listId,
            };
            members.Add(member);
            Print("[mailing list] " + listId + ": " + email + " " + status);
            return HttpReply.Json(200, member);
        }

        static string BasicPassword(string encoded)
        {
            try
            {
                string pair = Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
                return pair.Substring(pair.IndexOf(':') + 1);
            }
            catch (FormatException)
            {
                return "";
            }
        }

        static HttpReply Problem(int status, string title, string detail)
        {
            JsonObject o = new JsonObject { ["title"] = title, ["status"] = status, ["detail"] = detail, ["instance"] = Guid.NewGuid().ToString() };
            return HttpReply.Json(status, o, "application/problem+json; charset=utf-8");
        }

        // GIF translate: one clip per phrase, always the same for the same phrase.

        HttpReply Translate(HttpRequest request)
        {
            string phrase = (request.Arg("s") ?? "").Trim();
            string rating = request.Arg("rating") ?? "g";
            if (string.IsNullOrEmpty(request.Arg("api_key")))
            {
                return Meta(401, "No API key found in request");
            }
            if (phrase.Length == 0 || !Ratings.Contains(rating.ToLowerInvariant()))
            {
                return Meta(400, phrase.Length == 0 ? "Validation error: s is required" : "Validation error: unknown rating " + rating);
            }
            string id = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(phrase.ToLowerInvariant()))).Substring(0, 16).ToLowerInvariant();
            // The service's media links are https.
            string media = "https://" + (request.Header("Host") ?? "localhost") + "/media/" + id + "/" + ClipSize;
            string size = Image(ClipSize, ClipSize, id).Length.ToString();
            JsonObject clip = new JsonObject
            {
                ["height"] = ClipSize.ToString(), ["width"] = ClipSize.ToString(), ["size"] = size, ["url"] = media + ".gif",
                ["mp4_size"] = size, ["mp4"] = media + ".mp4",
            };
            // Only the fixed_height rendition is given, where the real GIF API's images object
            // carries many renditions of each clip.
            JsonObject data = new JsonObject
            {
                ["type"] = "gif", ["id"] = id, ["slug"] = Regex.Replace(phrase.ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-') + "-" + id,
                ["title"] = phrase, ["rating"] = rating.ToLowerInvariant(), ["images"] = new JsonObject { ["fixed_height"] = clip },
            };
            return HttpReply.Json(200, new JsonObject { ["data"] = data, ["meta"] = new JsonObject { ["status"] = 200, ["msg"] = "OK" } });
        }

        static HttpReply Meta(int status, string message)
        {
            return HttpReply.Json(status, new JsonObject { ["data"] = new JsonArray(), ["meta"] = new JsonObject { ["status"] = status, ["msg"] = message } });
        }
    }
}
