// Stand-in for the game's meta server: answers the game's meta calls over HTTP on 127.0.0.1 from the users it stores.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace MetaServerStandIn
{
    /// <summary>
    /// Requests carry their values as query values or a JSON object body; every answer is a JSON object with
    /// "isSuccess". A missing value answers 400, an unknown user 404, a wrong header token 401.
    /// </summary>
    public sealed class MetaServerHost : IDisposable
    {
        public const int DefaultPort = 8790;
        public const string DataFolderName = "MetaServerData";

        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            ContractResolver = new DefaultContractResolver { NamingStrategy = new CamelCaseNamingStrategy() },
            Formatting = Formatting.Indented
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, Func<JObject, object>> routes;
        private readonly Settings settings;
        private readonly Seed seed;
        private readonly Dictionary<string, string> localization;
        private readonly string stateFile;
        private readonly MetaServerState state;

        public int Port { get; }

        public MetaServerHost(int port, string stateFile = null, string dataFolder = null)
        {
            dataFolder = dataFolder ?? Path.Combine(AppContext.BaseDirectory, DataFolderName);
            settings = Read<Settings>(Path.Combine(dataFolder, "settings.json"));
            seed = Read<Seed>(Path.Combine(dataFolder, "seed.json"));
            localization = Read<Dictionary<string, string>>(Path.Combine(dataFolder, "localization.json"));
            this.stateFile = stateFile;
            state = stateFile != null && File.Exists(stateFile) ? Read<MetaServerState>(stateFile) : new MetaServerState();
            Port = port;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            routes = new Dictionary<string, Func<JObject, object>>
            {
                ["/user/data"] = LoadUserData,
                ["/user/match"] = UploadMatch,
                ["/user/uid"] = UpdateUid,
                ["/user/guest"] = GenerateGuest,
                ["/user/open-app"] = a => new { isSuccess = true, appOpenCount = ++GetUser(a).AppOpenCount },
                ["/user/ad-level"] = a => new { isSuccess = true, adLevel = ++GetUser(a).AdLevel },
                ["/user/ad-views"] = _ => new { isSuccess = true },
                ["/user/check"] = CheckUser,
                ["/top/daily"] = a => TopPlayers(a, DateTime.UtcNow.Date),
                ["/top/weekly"] = a => TopPlayers(a, DateTime.UtcNow.Date.AddDays(-(((int)DateTime.UtcNow.DayOfWeek + 6) % 7))),
                ["/top/total"] = a => TopPlayers(a, DateTime.MinValue),
                ["/version"] = _ => new { isSuccess = true, settings.ClientVersion, settings.ServerVersion, settings.StagedVersions },
                ["/localization/version"] = a => LocalizationFor(a, new { isSuccess = true, language = localization["language"], version = localization["version"] }),
                ["/localization/text"] = a => LocalizationFor(a, new { isSuccess = true, localizationTextDict = localization })
            };
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "MetaServer" }.Start();
        }

        public void Dispose() => listener.Close();

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }

                try
                {
                    Answer(context);
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is IOException)
                {
                    Console.WriteLine($"{context.Request.Url.AbsolutePath}: the answer was not sent ({e.Message})");
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            int status = 200;
            object body;
            try
            {
                if (!string.IsNullOrEmpty(settings.HeaderKey) && request.Headers[settings.HeaderKey] != settings.HeaderToken)
                {
                    status = 401;
                    body = null;
                }
                else if (routes.TryGetValue(request.Url.AbsolutePath, out var route))
                {
                    body = route(ReadArguments(request));
                    if (body == null)
                    {
                        status = 404;
                    }
                    else if (stateFile != null)
                    {
                        File.WriteAllText(stateFile, JsonConvert.SerializeObject(state, JsonSettings));
                    }
                }
                else
                {
                    status = 404;
                    body = null;
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is JsonException)
            {
                status = 400;
                body = new { isSuccess = false, error = e.Message };
            }

            Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} -> {status}");
            var bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body ?? new { isSuccess = false }, JsonSettings));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static JObject ReadArguments(HttpListenerRequest request)
        {
            string text;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                text = reader.ReadToEnd();
            }

            var arguments = string.IsNullOrWhiteSpace(text) ? new JObject() : JObject.Parse(text);
            foreach (string key in request.QueryString.AllKeys.Where(k => k != null))
            {
                arguments[key] = request.QueryString[key];
            }

            return arguments;
        }

        private object LoadUserData(JObject arguments)
        {
            var user = GetUser(arguments);
            string name = (string)arguments["name"];
            if (!string.IsNullOrEmpty(name))
            {
                user.Name = name;
            }

            return new { isSuccess = true, achievements = user.Achievements, bonuses = user.Bonuses };
        }

        /// <summary>
        /// A result sent again for the same match replaces the earlier one; a match played with a bonus uses up one
        /// of its plays.
        /// </summary>
        private object UploadMatch(JObject arguments)
        {
            var user = GetUser(arguments);
            string matchId = Required(arguments, "matchId");
            if (user.Matches.RemoveAll(m => m.MatchId == matchId) == 0)
            {
                int? bonusId = (int?)arguments["bonusId"];
                var bonus = user.Bonuses.Find(b => b.Id == bonusId && b.LeftPlayCount > 0);
                if (bonus != null)
                {
                    bonus.LeftPlayCount--;
                }
            }

            user.Matches.Add(new MatchResult
            {
                MatchId = matchId,
                Score = (int?)arguments["score"] ?? 0,
                Place = (int?)arguments["place"] ?? 0,
                Time = DateTime.UtcNow
            });
            return new { isSuccess = true };
        }

        /// <summary>
        /// The old uid's data moves to the new uid, unless the new uid already has data of its own, which is kept.
        /// </summary>
        private object UpdateUid(JObject arguments)
        {
            string oldUid = Required(arguments, "oldUserUID");
            string newUid = Required(arguments, "newUserUID");
            if (!state.Users.ContainsKey(newUid) && state.Users.TryGetValue(oldUid, out var user))
            {
                state.Users.Remove(oldUid);
                state.Users[newUid] = user;
            }

            var moved = GetUser(newUid);
            moved.Name = (string)arguments["name"] ?? moved.Name;
            return new { isSuccess = true };
        }

        private object GenerateGuest(JObject arguments)
        {
            string uid = Guid.NewGuid().ToString("N");
            var user = GetUser(uid);
            user.Name = "Guest" + ++state.GuestCount;
            return new { isSuccess = true, userUid = uid, userName = user.Name };
        }

        private object CheckUser(JObject arguments)
        {
            if (!state.Users.TryGetValue(Required(arguments, "userUID"), out var user))
            {
                return null;
            }

            int achievementId = int.Parse(Required(arguments, "achievementId"));
            int bonusId = int.Parse(Required(arguments, "bonusId"));
            return new
            {
                isSuccess = true,
                isAchievementIdValid = user.Achievements.Exists(a => a.Id == achievementId && a.IsEnabled),
                isBonusActive = user.Bonuses.Exists(b => b.Id == bonusId && b.LeftPlayCount > 0),
                isNameValid = !string.IsNullOrEmpty(user.Name) && user.Name == (string)arguments["name"]
            };
        }

        /// <summary>
        /// Each user's score is the sum of the scores of the matches uploaded since the period's start.
        /// </summary>
        private object TopPlayers(JObject arguments, DateTime since)
        {
            string uid = (string)arguments["userUID"];
            int count = int.Parse(Required(arguments, "count"));
            var top = state.Users
                .Select(u => new { Uid = u.Key, u.Value.Name, Matches = u.Value.Matches.Where(m => m.Time >= since).ToList() })
                .Where(u => u.Matches.Count > 0)
                .Select(u => new { playerName = u.Name, score = u.Matches.Sum(m => m.Score), isLocal = u.Uid == uid })
                .OrderByDescending(p => p.score)
                .ThenBy(p => p.playerName, StringComparer.Ordinal)
                .Take(count)
                .ToArray();
            return new { isSuccess = true, topPlayers = top };
        }

        /// <summary>The game's own text, the one language held, answers every language asked for.</summary>
        private static object LocalizationFor(JObject arguments, object answer)
        {
            Required(arguments, "language");
            return answer;
        }

        private User GetUser(JObject arguments) => GetUser(Required(arguments, "userUID"));

        private User GetUser(string uid)
        {
            if (!state.Users.TryGetValue(uid, out var user))
            {
                user = JsonConvert.DeserializeObject<User>(JsonConvert.SerializeObject(seed, JsonSettings), JsonSettings);
                state.Users[uid] = user;
            }

            return user;
        }

        private static string Required(JObject arguments, string name)
        {
            string value = (string)arguments[name];
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException($"'{name}' is missing");
            }

            return value;
        }

        private static T Read<T>(string path) => JsonConvert.DeserializeObject<T>(File.ReadAllText(path), JsonSettings);
    }
}
