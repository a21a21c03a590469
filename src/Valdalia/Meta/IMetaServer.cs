/*
 * Meta-server client whose calls all return void and hand their results to a callback. The calls
 * cover loading, uploading and re-keying user data, guest data, top players, build versions, ad
 * level, app-open count, localization version and text, ad-view increases, and user data checks.
 */
using System;

namespace Valdalia.Meta
{
    public interface IMetaServer
    {
        void LoadUserData(string uid, string nickname, Action<UserDataResponse> responceCallback);
        
        void UploadUserData(UserGameData userData, Action<bool> resultCallback);

        void UpdatePlayerUid(string oldPlayerUid, string newUid, string playerName, Action<bool> callback);
	
        void GenerateGuestUserData(Action<GuestUserData> responceCallback);

        /// <summary>
        /// Here the callback comes first, before topType, userUid and topCount; in the other
        /// multi-argument calls it comes last.
        /// </summary>
        void LoadTopPlayers(Action<TopPlayersResponse> responceCallback, TopPlayersType topType, string userUid, int topCount);

        void CheckBuildVersions(Action<BuildVersionData> responceCallback);

        void LoadAdLevel(string userUid, Action<AdLevelResponse> responseCallback);

        void LoadOpenAppNumber(string userUid, Action<OpenAppResponse> responseCallback);

        void LoadLocalizationVersion(string localizationLanguage, Action<LocalizationVersionResponse> responseCallback);

        void LoadLocalizationText(string localizationLanguage, Action<LocalizationTextResponse> responseCallback);

        void IncreaseAdViews(string userUid, Action<IncreaseAdViewsResponse> responseCallback);

        void CheckUserData(string userUid, int achievementId, int bonusId, string name, Action<CheckUserDataResponse> responseCallback);
    }
}
