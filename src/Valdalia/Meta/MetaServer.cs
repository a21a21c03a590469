/*
 * The public methods differ only in the URI, query, body and response type they hand to Send. Send
 * builds the request, checks the status, deserializes the text into that type and calls back.
 * Typed answers go through Newtonsoft, which matches a JSON name such as isSuccess to IsSuccess
 * without regard to case. The two bool-returning calls instead read a JObject and need an exact
 * isSuccess key. On any failure the callback receives new T(), so IsSuccess is false and arrays
 * are null.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Valdalia.Settings;

namespace Valdalia.Meta
{
    /// <summary>
    /// HTTP client of the meta server: each call is one request to the URI MetaServerSettings gives for it,
    /// carrying the header key and token. Callbacks run on the main thread, where the awaits resume; a failed request, a
    /// non-success status or an unreadable answer comes back as an unsuccessful response.
    /// </summary>
    public class MetaServer : IMetaServer
    {
        private const string Tag = "MetaServer";
        /// <summary>
        /// One client is shared by every instance; headers go on each request message, so calls
        /// never share them.
        /// </summary>
        private static readonly HttpClient HttpClient = new HttpClient();

        private readonly MetaServerSettings settings;

        public MetaServer(MetaServerSettings settings)
        {
            this.settings = settings;
        }

        public void LoadUserData(string uid, string nickname, Action<UserDataResponse> responceCallback)
        {
            // The anonymous object is serialized with its own property names, giving a body such
            // as {"userUID":"u1","name":"n1"}.
            Send(HttpMethod.Post, settings.AchievementUri, new { userUID = uid, name = nickname }, responceCallback);
        }

        public void UploadUserData(UserGameData userData, Action<bool> resultCallback)
        {
            // Success here means the answer holds isSuccess: true; a failed request yields an
            // empty JObject and therefore false.
            Send<JObject>(HttpMethod.Post, settings.PostUserDataUri, userData, answer => resultCallback(IsSuccess(answer)));
        }

        public void UpdatePlayerUid(string oldPlayerUid, string newUid, string playerName, Action<bool> callback)
        {
            var values = new { oldUserUID = oldPlayerUid, newUserUID = newUid, name = playerName };
            Send<JObject>(HttpMethod.Post, settings.UpdatePlayerUidUri, values, answer => callback(IsSuccess(answer)));
        }

        public void GenerateGuestUserData(Action<GuestUserData> responceCallback)
        {
            // An empty anonymous object still sends the body {}, because only a null values
            // argument skips content.
            Send(HttpMethod.Post, settings.GenerateGuestUserDataUri, new { }, responceCallback);
        }

        public void LoadTopPlayers(Action<TopPlayersResponse> responceCallback, TopPlayersType topType, string userUid, int topCount)
        {
            // Daily and Weekly each pick their own URI; any other TopPlayersType value falls
            // through to the total URI.
            string uri = topType == TopPlayersType.Daily ? settings.TopPlayersDailyUri
                : topType == TopPlayersType.Weekly ? settings.TopPlayersWeeklyUri
                : settings.TopPlayersTotalUri;
            // For userUid "u 1" and topCount 10 this sends GET uri?userUID=u%201&count=10 with no
            // body.
            Send(HttpMethod.Get, WithQuery(uri, ("userUID", userUid), ("count", topCount.ToString())), null, responceCallback);
        }

        public void CheckBuildVersions(Action<BuildVersionData> responceCallback)
        {
            Send(HttpMethod.Get, settings.CheckVersionUri, null, responceCallback);
        }

        public void LoadAdLevel(string userUid, Action<AdLevelResponse> responseCallback)
        {
            Send(HttpMethod.Post, settings.IncreaseAdLevelUri, new { userUID = userUid }, responseCallback);
        }

        public void LoadOpenAppNumber(string userUid, Action<OpenAppResponse> responseCallback)
        {
            Send(HttpMethod.Post, settings.IncreaseOpenAppUri, new { userUID = userUid }, responseCallback);
        }

        public void LoadLocalizationVersion(string localizationLanguage, Action<LocalizationVersionResponse> responseCallback)
        {
            Send(HttpMethod.Get, WithQuery(settings.LocalizationVersionUri, ("language", localizationLanguage)), null, responseCallback);
        }

        public void LoadLocalizationText(string localizationLanguage, Action<LocalizationTextResponse> responseCallback)
        {
            Send(HttpMethod.Get, WithQuery(settings.LocalizationTextUri, ("language", localizationLanguage)), null, responseCallback);
        }

        public void IncreaseAdViews(string userUid, Action<IncreaseAdViewsResponse> responseCallback)
        {
            Send(HttpMethod.Post, settings.IncreaseAdViewsUri, new { userUID = userUid }, responseCallback);
        }

        public void CheckUserData(string userUid, int achievementId, int bonusId, string name, Action<CheckUserDataResponse> responseCallback)
        {
            string uri = WithQuery(settings.CheckUserDataUri, ("userUID", userUid), ("achievementId", achievementId.ToString()),
                ("bonusId", bonusId.ToString()), ("name", name));
            Send(HttpMethod.Get, uri, null, responseCallback);
        }

        private static bool IsSuccess(JObject answer)
        {
            // Value<bool?> gives null for a missing key, and null == true is false, so only an
            // explicit true counts as success.
            return answer.Value<bool?>("isSuccess") == true;
        }

        private static string WithQuery(string uri, params (string name, string value)[] values)
        {
            // Only the values are escaped; names go in as written. A null value becomes empty, so
            // ("name", null) yields name=.
            return uri + "?" + string.Join("&", values.Select(v => v.name + "=" + Uri.EscapeDataString(v.value ?? string.Empty)));
        }

        /// <summary>
        /// Because the method is async void, callers cannot await it or catch its errors; the
        /// callback is the only result. The new() constraint lets a failure produce a default
        /// response.
        /// </summary>
        private async void Send<T>(HttpMethod method, string uri, object values, Action<T> callback) where T : new()
        {
            T response;
            try
            {
                var request = new HttpRequestMessage(method, uri);
                // A header name the client rejects throws here and ends in the catch like any
                // other failure.
                request.Headers.Add(settings.HeaderPrivateKey, settings.HeaderPrivateToken);
                if (values != null)
                {
                    request.Content = new StringContent(JsonConvert.SerializeObject(values), Encoding.UTF8, "application/json");
                }

                using (var answer = await HttpClient.SendAsync(request))
                {
                    // The body is read before the status check, so a failing status logs the
                    // server's text, for example "status 500: <text>".
                    string text = await answer.Content.ReadAsStringAsync();
                    if (!answer.IsSuccessStatusCode)
                    {
                        throw new HttpRequestException($"status {(int)answer.StatusCode}: {text}");
                    }

                    // Empty text or a literal null deserializes to null, which is turned into a
                    // failure instead of being passed on.
                    response = JsonConvert.DeserializeObject<T>(text) ?? throw new JsonException("empty answer");
                }
            }
            catch (Exception e)
            {
                GameLogger.Warning($"{Tag}: {method} {uri} failed: {e.Message}");
                response = new T();
            }

            // This call sits outside the try, so the callback runs exactly once per request and
            // its own exceptions are not caught here.
            callback(response);
        }
    }
}
