// The Weltafen server: JSON-RPC 2.0 at POST /rpc for the challenges-and-prizes SDK (Weltafen/src), state in memory,
// seeded from weltafen-seed.json (one application, agreements, prizes, campaigns of challenges). Mails it would send,
// session starts (with the player's location) and progress events are printed as one line each; GET /verify?email=...
// verifies an account, GET /reset?code=...&password=... sets a reset password, GET /images/NAME serves a generated
// image, GET /docs/NAME an agreement document.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace Servers
{
    public sealed class WeltafenServer : HttpService
    {
        // The SDK's error codes (Weltafen/src/VsLogger.cs); JSON-RPC's own are negative.
        const int InvalidParams = 10, NotFound = 20, BadPassword = 101, AccountExists = 103, NotVerified = 104,
            NoApplication = 202, NoCampaign = 302, NoChallengeStructure = 404, NoPlayer = 503, NotAgreed = 506,
            PlayerTaken = 507, NoActiveSession = 601, SessionNotFound = 602, SessionExpired = 604;
        const int MinPasswordLength = 6;
        static readonly TimeSpan TokenLifetime = TimeSpan.FromDays(30);

        sealed class RpcError : Exception
        {
            public readonly int Code;
            public RpcError(int code, string message) : base(message) { Code = code; }
        }

        // Seed data (weltafen-seed.json), filled by the JSON reader.
#pragma warning disable CS0649
        sealed class Seed
        {
            public App Application;
            public Agreement WeltafenAgreement, GameAgreement;
            public List<Prize> Prizes = new List<Prize>();
            public List<Campaign> Campaigns = new List<Campaign>();
        }
        sealed class App { public string Id, Name, MinimumVersion; }
        sealed class Agreement { public string AgreementId, EffectiveAt; public List<Doc> Documents = new List<Doc>(); }
        sealed class Doc { public int Order; public string Label, Url; }
        sealed class PrizeType { public string PrizeTypeId, Name; }
        sealed class Prize
        {
            public string PrizeId, DisplayName, DisplayDescription, DisplayRedemptionProcedure, FulfillmentMethod, Image, Logo, DrawDate;
            public PrizeType PrizeType;
            public int Value;
        }
        sealed class Campaign { public string CampaignId, Name; public List<Challenge> Challenges = new List<Challenge>(); }
        sealed class Challenge
        {
            public string ChallengeStructureId, WinConditionId, DisplayWinConditionName, DisplayName, DisplayShortDescription,
                DisplayLongDescription, EventName, Unit, PrizeId;
            public double Goal;
            public int Days;
        }
#pragma warning restore CS0649

        // State.
        sealed class Account { public string Id, Email, Salt, PasswordHash, Name, Birthdate, DeviceId, WeltafenAgreementId; public bool Verified; public bool? LocationEnabled; }
        sealed class Player { public string Id, ExternalPlayerId, GameAgreementId; public Account Account; }
        sealed class Session { public string Id; public Player Player; public DateTime CreatedAt, UpdatedAt; public bool Ended; }
        sealed class Instance
        {
            public string Id, State = "running", Timezone;
            public Player Player;
            public Campaign Campaign;
            public Challenge Challenge;
            public double Amount;
            public DateTime StartedAt, ExpiresAt;
            public DateTime? SettledAt;
            public Award Award;
        }
        sealed class Award { public string Id, Code, State = "awarded"; public Instance Instance; public Prize Prize; public DateTime WonAt; public DateTime? RedeemedAt, FulfilledAt; }

        readonly object _gate = new object();
        readonly Seed _seed;
        readonly Dictionary<string, Func<JsonObject, JsonNode>> _methods;
        readonly List<Account> _accounts = new List<Account>();
        readonly Dictionary<string, KeyValuePair<Account, DateTime>> _tokens = new Dictionary<string, KeyValuePair<Account, DateTime>>();
        readonly Dictionary<string, Account> _resetCodes = new Dictionary<string, Account>();
        readonly List<Player> _players = new List<Player>();
        readonly Dictionary<string, Session> _sessions = new Dictionary<string, Session>();
        readonly List<Instance> _instances = new List<Instance>();
        string _base;

        // A session unused for this long has expired.
        public TimeSpan SessionIdleLimit { get; set; } = TimeSpan.FromHours(2);
        // A slow server: each request waits this long before it is answered, or until Delay is set shorter.
        public TimeSpan Delay { get; set; }
        public string ApplicationId { get { return _seed.Application.Id; } }

        // seedPath null: the seed built into this program.
        public WeltafenServer(string seedPath = null)
        {
            using (Stream json = seedPath != null ? File.OpenRead(seedPath) : typeof(WeltafenServer).Assembly.GetManifestResourceStream("weltafen-seed.json"))
            {
                _seed = JsonSerializer.Deserialize<Seed>(json, new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true });
            }
            _methods = new Dictionary<string, Func<JsonObject, JsonNode>>
            {
                ["mobile.v1.ping"] = p => new JsonObject { ["message"] = "pong" },
                ["mobile.applications.v1.info"] = p => new JsonObject
                {
                    ["name"] = _seed.Application.Name, ["minimumVersion"] = _seed.Application.MinimumVersion, ["dlcChallenges"] = new JsonArray(),
                },
                ["weltafen.accounts.v2.create"] = SignUp,
                ["weltafen.accounts.v1.resendVerification"] = ResendVerification,
                ["weltafen.passwords.v1.requestReset"] = RequestPasswordReset,
                ["weltafen.passwords.v1.change"] = ChangePassword,
                ["weltafen.tokens.v2.create"] = LogIn,
                ["mobile.players.v3.create"] = RegisterPlayer,
                ["mobile.sessions.v2.start"] = StartSession,
                ["mobile.sessions.v2.end"] = EndSession,
                ["mobile.agreements.v2.needed"] = NeededAgreements,
                ["mobile.agreements.v3.accept"] = AcceptGameAgreement,
                ["weltafen.agreements.v2.accept"] = AcceptWeltafenAgreement,
                ["mobile.challenges.v2.list"] = AvailableChallenges,
                ["mobile.challenges.v2.current"] = p => ChallengePage(p, i => i.State == "running", i => i.StartedAt),
                ["mobile.challenges.v3.history"] = p => ChallengePage(p, i => i.State != "running", i => i.SettledAt.Value),
                ["mobile.challenges.v2.join"] = JoinChallenge,
                ["mobile.challenges.v1.progressEvent"] = ProgressEvent,
                ["mobile.prizes.v2.list"] = Prizes,
                ["mobile.prizes.v2.redeem"] = RedeemPrize,
                ["mobile.prizes.v2.redeemEmail"] = RedeemPrizeEmail,
                ["mobile.prizes.v2.fulfill"] = FulfillPrize,
            };
        }

        protected override HttpReply Handle(HttpRequest request)
        {
            for (DateTime start = DateTime.UtcNow; DateTime.UtcNow - start < Delay;) Thread.Sleep(50);
            lock (_gate)
            {
                _base = request.BaseUrl;
                if (request.Method == "GET" && request.Path == "/verify")
                {
                    return Verify(request.Arg("email"));
                }
                if (request.Method == "GET" && request.Path == "/reset")
                {
                    return ResetPassword(request.Arg("code"), request.Arg("password"));
                }
                if (request.Method == "GET" && request.Path.StartsWith("/images/", StringComparison.Ordinal))
                {
                    return new HttpReply(200, "application/octet-stream", Image(64, 64, request.Path));
                }
                Doc doc = _seed.WeltafenAgreement.Documents.Concat(_seed.GameAgreement.Documents).FirstOrDefault(d => d.Url == request.Path);
                if (request.Method == "GET" && doc != null)
                {
                    return HttpReply.Text(200, doc.Label + ": the stand-in server's copy of this document.");
                }
                if (request.Path != "/rpc")
                {
                    return HttpReply.Text(404, "Not Found");
                }
                return request.Method == "POST" ? Rpc(request.Text) : HttpReply.Text(405, "POST a JSON-RPC 2.0 request here");
            }
        }

        // Errors go with an HTTP error status: the SDK reads the code from the body only then.
        HttpReply Rpc(string body)
        {
            JsonObject call;
            try
            {
                call = JsonNode.Parse(body) as JsonObject;
            }
            catch (JsonException)
            {
                return RpcReply(400, null, "error", Error(-32700, "Parse error"));
            }
            JsonNode id = call?["id"]?.DeepClone();
            string method = call == null ? null : Str(call, "method");
            // A batch, which is a JSON array, gives Invalid Request here, though JSON-RPC 2.0
            // allows batches. So does an array of params, though JSON-RPC 2.0 allows params by
            // position.
            if (method == null || Str(call, "jsonrpc") != "2.0" || (call["params"] != null && !(call["params"] is JsonObject)))
            {
                return RpcReply(400, id, "error", Error(-32600, "Invalid Request"));
            }
            if (!_methods.TryGetValue(method, out Func<JsonObject, JsonNode> handler))
            {
                return RpcReply(404, id, "error", Error(-32601, "Method not found: " + method));
            }
            try
            {
                JsonObject p = call["params"] as JsonObject ?? new JsonObject();
                // Every call names the application.
                if (Str(p, "applicationId") != _seed.Application.Id)
                {
                    throw new RpcError(NoApplication, "application does not exist");
                }
                // A call without an id still gets a reply, with a null id, whereas JSON-RPC 2.0
                // sends no reply to a notification.
                return RpcReply(200, id, "result", handler(p));
            }
            catch (RpcError e)
            {
                return RpcReply(400, id, "error", Error(e.Code, e.Message));
            }
        }

        static JsonObject Error(int code, string message) { return new JsonObject { ["code"] = code, ["message"] = message }; }

        static HttpReply RpcReply(int status, JsonNode id, string key, JsonNode value)
        {
            return HttpReply.Json(status, new JsonObject { ["jsonrpc"] = "2.0", ["id"] = id, [key] = value });
        }

        // Agreements

        // Without an account: both current agreements; with one: those its account or player has not accepted.
        JsonObject Agreements(Account account, Player player)
        {
            JsonObject result = new JsonObject();
            if (account == null || account.WeltafenAgreementId != _seed.WeltafenAgreement.AgreementId)
            {
                result["weltafenAgreement"] = AgreementJson(_seed.WeltafenAgreement);
            }
            if (player == null || player.GameAgreementId != _seed.GameAgreement.AgreementId)
            {
                result["gameAgreement"] = AgreementJson(_seed.GameAgreement);
            }
            return result;
        }

        JsonObject AgreementJson(Agreement a)
        {
            JsonArray docs = new JsonArray();
            foreach (Doc d in a.Documents)
            {
                docs.Add(new JsonObject { ["order"] = d.Order, ["label"] = d.Label, ["url"] = Url(d.Url) });
            }
            return new JsonObject { ["agreementId"] = a.AgreementId, ["effectiveAt"] = a.EffectiveAt, ["documents"] = docs };
        }

        JsonNode NeededAgreements(JsonObject p)
        {
            Account account = Str(p, "accountToken") != null ? AccountOf(p) : null;
            string external = Str(p, "externalPlayerId");
            return Agreements(account, _players.Find(x => x.Account == account && x.ExternalPlayerId == external));
        }

        JsonNode AcceptGameAgreement(JsonObject p)
        {
            Player player = SessionOf(p).Player;
            player.GameAgreementId = CheckAgreement(Str(p, "agreementId"), _seed.GameAgreement);
            return Agreements(player.Account, player);
        }

        JsonNode AcceptWeltafenAgreement(JsonObject p)
        {
            Account account = AccountOf(p);
            account.WeltafenAgreementId = CheckAgreement(Str(p, "agreementId"), _seed.WeltafenAgreement);
            return Agreements(account, _players.Find(x => x.Account == account));
        }

        static string CheckAgreement(string id, Agreement current)
        {
            if (id != current.AgreementId)
            {
                throw new RpcError(NotFound, "agreement not found or no longer current");
            }
            return current.AgreementId;
        }

        // Accounts

        JsonNode SignUp(JsonObject p)
        {
            string email = Str(p, "email")?.Trim();
            if (email == null || !Regex.IsMatch(email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
            {
                throw new RpcError(InvalidParams, "email is invalid");
            }
            CheckNewPassword(Str(p, "password"));
            if (!DateTime.TryParseExact(Str(p, "birthdate"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
            {
                throw new RpcError(InvalidParams, "birthdate is invalid");
            }
            if (Str(p, "weltafenAgreementId") != _seed.WeltafenAgreement.AgreementId)
            {
                throw new RpcError(NotAgreed, "the current Weltafen agreement was not accepted");
            }
            if (FindAccount(email) != null)
            {
                throw new RpcError(AccountExists, "account already exists");
            }
            Account account = new Account
            {
                Id = Guid.NewGuid().ToString(), Email = email, Name = Str(p, "name"), Birthdate = Str(p, "birthdate"),
                DeviceId = Str(p, "deviceIdentifier"), WeltafenAgreementId = _seed.WeltafenAgreement.AgreementId,
                LocationEnabled = p["locationEnabled"] is JsonValue v && v.TryGetValue(out bool b) ? b : (bool?)null,
            };
            SetPassword(account, Str(p, "password"));
            _accounts.Add(account);
            MailVerification(account);
            return new JsonObject { ["accountId"] = account.Id, ["deviceId"] = account.DeviceId, ["locationEnabled"] = account.LocationEnabled, ["state"] = State(account) };
        }

        JsonNode ResendVerification(JsonObject p)
        {
            Account account = FindAccount(Str(p, "email")) ?? throw new RpcError(NotFound, "account not found");
            if (account.Verified)
            {
                throw new RpcError(InvalidParams, "account is already verified");
            }
            MailVerification(account);
            return new JsonObject { ["message"] = "verification mail sent" };
        }

        void MailVerification(Account account)
        {
            Mail(account, "Verify your Weltafen account: " + _base + "/verify?email=" + Uri.EscapeDataString(account.Email));
        }

        HttpReply Verify(string email)
        {
            Account account = FindAccount(email);
            if (account == null)
            {
                return HttpReply.Text(404, "No Weltafen account for " + email);
            }
            account.Verified = true;
            return HttpReply.Text(200, "The Weltafen account " + account.Email + " is verified.");
        }

        JsonNode RequestPasswordReset(JsonObject p)
        {
            Account account = FindAccount(Str(p, "email")) ?? throw new RpcError(NotFound, "account not found");
            string code = NewToken();
            _resetCodes[code] = account;
            Mail(account, "Reset your Weltafen password: " + _base + "/reset?code=" + code + "&password=NEW_PASSWORD");
            return new JsonObject { ["message"] = "password reset mail sent" };
        }

        HttpReply ResetPassword(string code, string password)
        {
            if (code == null || !_resetCodes.TryGetValue(code, out Account account))
            {
                return HttpReply.Text(404, "This reset link is invalid or was used already.");
            }
            if (password == null || password.Length < MinPasswordLength)
            {
                return HttpReply.Text(400, "The password must have at least " + MinPasswordLength + " characters.");
            }
            _resetCodes.Remove(code);
            SetPassword(account, password);
            // A reset password ends every log-in made with the old one.
            foreach (string token in _tokens.Where(t => t.Value.Key == account).Select(t => t.Key).ToList())
            {
                _tokens.Remove(token);
            }
            return HttpReply.Text(200, "The password of " + account.Email + " is changed.");
        }

        JsonNode ChangePassword(JsonObject p)
        {
            Account account = FindAccount(Str(p, "email"));
            if (account == null || account.PasswordHash != Hash(account.Salt, Str(p, "existingPassword")))
            {
                throw new RpcError(BadPassword, "bad email or password");
            }
            CheckNewPassword(Str(p, "password"));
            if (Str(p, "password") != Str(p, "passwordConfirmation"))
            {
                throw new RpcError(InvalidParams, "the password confirmation does not match");
            }
            SetPassword(account, Str(p, "password"));
            return new JsonObject { ["message"] = "password changed" };
        }

        static void CheckNewPassword(string password)
        {
            if (password == null || password.Length < MinPasswordLength)
            {
                throw new RpcError(InvalidParams, "password must have at least " + MinPasswordLength + " characters");
            }
        }

        void SetPassword(Account account, string password)
        {
            account.Salt = NewToken();
            account.PasswordHash = Hash(account.Salt, password);
        }

        static string Hash(string salt, string password)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + (password ?? ""))));
        }

        Account FindAccount(string email)
        {
            return _accounts.Find(a => string.Equals(a.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        static string State(Account account) { return account.Verified ? "verified" : "unverified"; }

        // Log-in and players

        JsonNode LogIn(JsonObject p)
        {
            string token = Str(p, "accountToken");
            Account account;
            if (token != null)
            {
                account = AccountOf(p);
            }
            else
            {
                account = FindAccount(Str(p, "email"));
                if (account == null || account.PasswordHash != Hash(account.Salt, Str(p, "password")))
                {
                    throw new RpcError(BadPassword, "bad email or password");
                }
            }
            if (!account.Verified)
            {
                throw new RpcError(NotVerified, "account is not verified");
            }
            token = token ?? NewToken();
            _tokens[token] = new KeyValuePair<Account, DateTime>(account, DateTime.UtcNow + TokenLifetime);
            account.DeviceId = Str(p, "deviceIdentifier") ?? account.DeviceId;
            return AccountResult(account, token, _players.Find(x => x.Account == account));
        }

        JsonNode RegisterPlayer(JsonObject p)
        {
            Account account = AccountOf(p);
            string external = Str(p, "externalPlayerId");
            if (string.IsNullOrEmpty(external))
            {
                throw new RpcError(InvalidParams, "externalPlayerId is missing");
            }
            Player player = _players.Find(x => x.ExternalPlayerId == external);
            if (player != null && player.Account != account)
            {
                throw new RpcError(PlayerTaken, "player with externalPlayerId is already tied to an account");
            }
            if (player == null)
            {
                player = new Player { Id = Guid.NewGuid().ToString(), ExternalPlayerId = external, Account = account };
                _players.Add(player);
            }
            if (Str(p, "applicationAgreementId") != null)
            {
                player.GameAgreementId = CheckAgreement(Str(p, "applicationAgreementId"), _seed.GameAgreement);
            }
            return AccountResult(account, Str(p, "accountToken"), player);
        }

        JsonObject AccountResult(Account account, string token, Player player)
        {
            JsonArray players = new JsonArray();
            foreach (Player x in _players.Where(x => x.Account == account))
            {
                players.Add(new JsonObject
                {
                    ["playerId"] = x.Id, ["accountId"] = account.Id, ["gameId"] = _seed.Application.Id, ["name"] = account.Name, ["externalPlayerId"] = x.ExternalPlayerId,
                });
            }
            return new JsonObject
            {
                ["id"] = player?.Id, ["externalPlayerId"] = player?.ExternalPlayerId, ["token"] = token,
                ["account"] = new JsonObject { ["id"] = account.Id, ["deviceId"] = account.DeviceId, ["locationEnabled"] = account.LocationEnabled, ["state"] = State(account) },
                ["players"] = players,
            };
        }

        Account AccountOf(JsonObject p)
        {
            string token = Str(p, "accountToken");
            if (token == null || !_tokens.TryGetValue(token, out KeyValuePair<Account, DateTime> entry) || entry.Value < DateTime.UtcNow)
            {
                throw new RpcError(BadPassword, "the account token is invalid or has expired");
            }
            return entry.Key;
        }

        // Sessions

        JsonNode StartSession(JsonObject p)
        {
            Account account = AccountOf(p);
            string external = Str(p, "externalPlayerId");
            Player player = _players.Find(x => x.Account == account && x.ExternalPlayerId == external)
                ?? throw new RpcError(NoPlayer, "player with externalPlayerId not found");
            Session session = new Session { Id = NewToken(), Player = player, CreatedAt = DateTime.UtcNow, UpdatedAt = DateTime.UtcNow };
            _sessions[session.Id] = session;
            JsonObject at = p["location"] as JsonObject;
            Print("[session] " + account.Email + " at " + at?["latitude"] + ", " + at?["longitude"]);
            return SessionResult(session);
        }

        JsonNode EndSession(JsonObject p)
        {
            Session session = SessionOf(p, "sessionId");
            session.Ended = true;
            return SessionResult(session);
        }

        static JsonObject SessionResult(Session s)
        {
            return new JsonObject
            {
                ["sessionId"] = s.Id, ["playerId"] = s.Player.Id, ["state"] = s.Ended ? "ended" : "active",
                ["createdAt"] = Iso(s.CreatedAt), ["updatedAt"] = Iso(s.UpdatedAt),
            };
        }

        // The session named by the params; settles the player's challenges that ran out of time.
        Session SessionOf(JsonObject p, string key = "sessionToken")
        {
            string id = Str(p, key);
            if (string.IsNullOrEmpty(id))
            {
                throw new RpcError(NoActiveSession, "no active session");
            }
            if (!_sessions.TryGetValue(id, out Session session) || session.Ended)
            {
                throw new RpcError(SessionNotFound, "session was not found");
            }
            DateTime now = DateTime.UtcNow;
            if (now - session.UpdatedAt > SessionIdleLimit)
            {
                session.Ended = true;
                throw new RpcError(SessionExpired, "session has expired");
            }
            session.UpdatedAt = now;
            foreach (Instance i in _instances.Where(i => i.Player == session.Player && i.State == "running" && i.ExpiresAt <= now))
            {
                i.State = "lost";
                i.SettledAt = i.ExpiresAt;
            }
            return session;
        }

        // Challenges

        JsonNode AvailableChallenges(JsonObject p)
        {
            Player player = SessionOf(p).Player;
            List<JsonNode> items = new List<JsonNode>();
            foreach (Campaign campaign in _seed.Campaigns)
            {
                foreach (Challenge c in campaign.Challenges)
                {
                    if (!_instances.Any(i => i.Player == player && i.Challenge == c && i.State != "lost"))
                    {
                        items.Add(ChallengeJson(campaign, c, null));
                    }
                }
            }
            return Page(p, items);
        }

        JsonNode ChallengePage(JsonObject p, Func<Instance, bool> filter, Func<Instance, DateTime> newest)
        {
            Player player = SessionOf(p).Player;
            return Page(p, _instances.Where(i => i.Player == player && filter(i)).OrderByDescending(newest).Select(i => (JsonNode)ChallengeJson(i.Campaign, i.Challenge, i)).ToList());
        }

        JsonNode JoinChallenge(JsonObject p)
        {
            Player player = SessionOf(p).Player;
            Campaign campaign = _seed.Campaigns.Find(c => c.CampaignId == Str(p, "campaignId")) ?? throw new RpcError(NoCampaign, "campaign does not exist");
            Challenge challenge = campaign.Challenges.Find(c => c.ChallengeStructureId == Str(p, "challengeStructureId"))
                ?? throw new RpcError(NoChallengeStructure, "invalid challenge structure");
            if (player.Account.WeltafenAgreementId != _seed.WeltafenAgreement.AgreementId || player.GameAgreementId != _seed.GameAgreement.AgreementId)
            {
                throw new RpcError(NotAgreed, "player has not agreed to the current agreement");
            }
            Instance earlier = _instances.Find(i => i.Player == player && i.Challenge == challenge && i.State != "lost");
            if (earlier != null)
            {
                throw new RpcError(InvalidParams, earlier.State == "won" ? "player has reached the maximum wins for this challenge" : "player is already attempting the challenge");
            }
            DateTime now = DateTime.UtcNow;
            Instance instance = new Instance
            {
                Id = Guid.NewGuid().ToString(), Player = player, Campaign = campaign, Challenge = challenge, Timezone = Str(p, "timezone"),
                StartedAt = now, ExpiresAt = now.AddDays(challenge.Days > 0 ? challenge.Days : 7),
            };
            _instances.Add(instance);
            return ChallengeJson(campaign, challenge, instance);
        }

        // Advances the player's running challenges whose event name matches, by the value or (unit "minutes") by the
        // minutes the event lasted since the challenge started; a challenge reaching its goal is won and awards its prize.
        JsonNode ProgressEvent(JsonObject p)
        {
            Player player = SessionOf(p).Player;
            string name = Str(p, "eventName");
            if (string.IsNullOrEmpty(name))
            {
                throw new RpcError(InvalidParams, "eventName is missing");
            }
            Print("[event] " + player.Account.Email + ": " + name + " " + Int(p, "value"));
            DateTime now = DateTime.UtcNow, started = Time(p, "startedAt") ?? now, ended = Time(p, "endedAt") ?? now;
            JsonArray changed = new JsonArray();
            foreach (Instance i in _instances.Where(i => i.Player == player && i.State == "running" && i.Challenge.EventName == name))
            {
                double amount = i.Challenge.Unit == "minutes"
                    ? (ended - (started > i.StartedAt ? started : i.StartedAt)).TotalMinutes
                    : Int(p, "value");
                if (amount <= 0)
                {
                    continue;
                }
                i.Amount += amount;
                if (i.Amount >= i.Challenge.Goal)
                {
                    i.State = "won";
                    i.SettledAt = now;
                    Prize prize = PrizeOf(i.Challenge);
                    i.Award = new Award { Id = Guid.NewGuid().ToString(), Code = NewToken().Substring(0, 8).ToUpperInvariant(), Instance = i, Prize = prize, WonAt = now };
                    Mail(player.Account, "You won " + prize.DisplayName + " in the challenge " + i.Challenge.DisplayName + ". " + prize.DisplayRedemptionProcedure);
                }
                changed.Add(ChallengeJson(i.Campaign, i.Challenge, i));
            }
            return changed;
        }

        JsonObject ChallengeJson(Campaign campaign, Challenge c, Instance i)
        {
            JsonObject o = new JsonObject
            {
                ["challengeStructureId"] = c.ChallengeStructureId, ["winConditionId"] = c.WinConditionId,
                ["state"] = i?.State ?? "active", ["progress"] = ((int)(i?.Amount ?? 0)).ToString(CultureInfo.InvariantCulture),
                ["progressPercentage"] = (int)Math.Min(100, 100 * (i?.Amount ?? 0) / c.Goal),
                ["prize"] = i?.Award != null ? AwardJson(i.Award) : PrizeJson(PrizeOf(c), campaign),
                ["isEligible"] = true, ["displayWinConditionName"] = c.DisplayWinConditionName, ["displayName"] = c.DisplayName,
                ["displayShortDescription"] = c.DisplayShortDescription, ["displayLongDescription"] = c.DisplayLongDescription,
                ["showTimeRemaining"] = true, ["timeLimit"] = c.Days,
            };
            if (i != null)
            {
                o["challengeInstanceId"] = i.Id;
                o["createdAt"] = Iso(i.StartedAt);
                o["startedAt"] = Iso(i.StartedAt);
                o["expiresAt"] = Iso(i.ExpiresAt);
                o["completedAt"] = i.State == "won" ? Iso(i.SettledAt.Value) : null;
                o["settledAt"] = i.SettledAt != null ? Iso(i.SettledAt.Value) : null;
            }
            return o;
        }

        // Prizes

        Prize PrizeOf(Challenge c)
        {
            return _seed.Prizes.Find(x => x.PrizeId == c.PrizeId) ?? throw new InvalidDataException("seed: no prize " + c.PrizeId);
        }

        JsonObject PrizeJson(Prize prize, Campaign campaign)
        {
            return new JsonObject
            {
                ["prizeId"] = prize.PrizeId, ["campaignId"] = campaign.CampaignId, ["displayName"] = prize.DisplayName,
                ["displayDescription"] = prize.DisplayDescription, ["displayRedemptionProcedure"] = prize.DisplayRedemptionProcedure,
                ["imageUrl"] = Url("/images/" + prize.Image), ["logoUrl"] = Url("/images/" + prize.Logo), ["pictureUrls"] = new JsonArray(),
                ["prizeType"] = new JsonObject { ["prizeTypeId"] = prize.PrizeType.PrizeTypeId, ["name"] = prize.PrizeType.Name },
                ["fulfillmentMethod"] = prize.FulfillmentMethod, ["value"] = prize.Value,
            };
        }

        JsonObject AwardJson(Award w)
        {
            JsonObject o = PrizeJson(w.Prize, w.Instance.Campaign);
            o["prizeId"] = w.Id;
            o["challengeInstanceId"] = w.Instance.Id;
            o["state"] = w.State;
            o["token"] = w.Code;
            o["wonAt"] = Iso(w.WonAt);
            o["redeemedAt"] = w.RedeemedAt != null ? Iso(w.RedeemedAt.Value) : null;
            o["fulfilledAt"] = w.FulfilledAt != null ? Iso(w.FulfilledAt.Value) : null;
            if (w.Prize.DrawDate != null)
            {
                o["drawing"] = new JsonObject { ["id"] = w.Id, ["drawdate"] = w.Prize.DrawDate, ["state"] = DateTime.Parse(w.Prize.DrawDate, CultureInfo.InvariantCulture).ToUniversalTime() > DateTime.UtcNow ? "pending" : "drawn" };
            }
            return o;
        }

        JsonNode Prizes(JsonObject p)
        {
            Player player = SessionOf(p).Player;
            return Page(p, _instances.Where(i => i.Player == player && i.Award != null).OrderByDescending(i => i.Award.WonAt).Select(i => (JsonNode)AwardJson(i.Award)).ToList());
        }

        Award AwardOf(JsonObject p)
        {
            Player player = SessionOf(p).Player;
            string id = Str(p, "prizeId");
            return _instances.Find(i => i.Player == player && i.Award?.Id == id)?.Award ?? throw new RpcError(NotFound, "prize not found");
        }

        JsonNode RedeemPrize(JsonObject p)
        {
            Award w = AwardOf(p);
            if (w.State != "awarded")
            {
                throw new RpcError(InvalidParams, "the prize must be awarded to be redeemed");
            }
            w.State = "redeemed";
            w.RedeemedAt = DateTime.UtcNow;
            return AwardJson(w);
        }

        JsonNode RedeemPrizeEmail(JsonObject p)
        {
            Award w = AwardOf(p);
            Mail(w.Instance.Player.Account, "How to redeem " + w.Prize.DisplayName + ": " + w.Prize.DisplayRedemptionProcedure + " Code: " + w.Code);
            return AwardJson(w);
        }

        JsonNode FulfillPrize(JsonObject p)
        {
            Award w = AwardOf(p);
            if (w.State == "fulfilled")
            {
                throw new RpcError(InvalidParams, "the prize is already fulfilled");
            }
            w.State = "fulfilled";
            w.FulfilledAt = DateTime.UtcNow;
            return AwardJson(w);
        }

        // Helpers

        static JsonObject Page(JsonObject p, List<JsonNode> items)
        {
            int size = Int(p, "pageSize") > 0 ? Int(p, "pageSize") : 25, page = Int(p, "page") > 0 ? Int(p, "page") : 1;
            JsonArray collection = new JsonArray(items.Skip((page - 1) * size).Take(size).ToArray());
            return new JsonObject
            {
                ["collection"] = collection, ["count"] = collection.Count, ["currentPageNumber"] = page, ["totalPageCount"] = (items.Count + size - 1) / size,
            };
        }

        void Mail(Account to, string text) { Print("[mail] to " + to.Email + ": " + text); }

        string Url(string path) { return path.StartsWith("/", StringComparison.Ordinal) ? _base + path : path; }

        static string NewToken() { return Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant(); }

        static string Iso(DateTime t) { return t.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture); }

        static string Str(JsonObject o, string key) { return o[key] is JsonValue v && v.TryGetValue(out string s) ? s : null; }

        static int Int(JsonObject o, string key) { return o[key] is JsonValue v && v.TryGetValue(out int n) ? n : 0; }

        static DateTime? Time(JsonObject o, string key)
        {
            return DateTime.TryParse(Str(o, key), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime t) ? t : (DateTime?)null;
        }
    }
}
