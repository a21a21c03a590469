/*
 * Signs the user in, either through the social platform or as a guest account generated by the
 * meta server, and raises OnAuthorizationDataSaved once usable identity data is stored. A social
 * sign-in whose account differs from the stored one runs two hold-on processes in turn: first it
 * updates the stored uid on the server, then it loads the user's achievements and bonuses. Both
 * processes report back through one completion callback that dispatches by process type. Every
 * failed server call fires a bad-response signal carrying a retry action. A previous-sign-in flag
 * in game prefs decides which path Authorize takes.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using Valdalia.Analytics;
using Valdalia.HoldOn;
using Valdalia.Meta;
using Zenject;

namespace Valdalia.Social
{
    public class UserAuthorizationSystem : IUserAuthorizationSystem
    {
        private const string Tag = "PlayerAuthorizationSystem";
        private readonly ISocialRegister socialRegister;
        private readonly SocialDataHolder socialDataHolder;
        private readonly IMetaServer metaServer;
        private readonly IAnalyticsSystem analyticsSystem;
        private readonly SignalBus signalBus;
        private readonly IHoldOnSystem holdOnSystem;
        private readonly IAchievementLoader achievementLoader;
        private readonly IBonusLoader bonusLoader;

        public event Action OnAuthorizationDataSaved;

        /// <summary>
        /// Sign-in and sign-out events are subscribed for the whole lifetime of this object;
        /// sign-out falls back to guest authorization.
        /// </summary>
        public UserAuthorizationSystem(ISocialRegister socialRegister, SocialDataHolder socialDataHolder, IMetaServer metaServer, IAnalyticsSystem analyticsSystem, SignalBus signalBus, IHoldOnSystem holdOnSystem, IAchievementLoader achievementLoader, IBonusLoader bonusLoader)
        {
            this.socialRegister = socialRegister;
            this.socialDataHolder = socialDataHolder;
            this.metaServer = metaServer;
            this.analyticsSystem = analyticsSystem;
            this.signalBus = signalBus;
            this.holdOnSystem = holdOnSystem;
            this.achievementLoader = achievementLoader;
            this.bonusLoader = bonusLoader;

            socialRegister.OnSignInSuccess += SocialRegister_OnSignInSuccess;
            socialRegister.OnSignOut += SocialRegister_OnSignOut;
        }

        public void Authorize()
        {
            // Order matters: a remembered social sign-in wins, then guest setup when no valid
            // identity exists; otherwise the stored identity is kept and the event fires at once.
            if (WasPreviousAuthorizedInSocial())
            {
                socialRegister.SignIn();
            }
            else if (!IsAuthorized())
            {
                AuthorizeAsGuest();
            }
            else
            {
                OnAuthorizationDataSaved?.Invoke();
            }
        }

        private bool IsAuthorizedInSocial()
        {
            return socialRegister.IsUserAuthenticated();
        }

        private bool IsAuthorized()
        {
            // && binds tighter than ||, so the user counts as authorized if the platform reports a
            // user, or if social data is stored, the flag key exists and the flag is false, as a
            // guest login leaves it.
            return IsAuthorizedInSocial() || IsSocialDataSet() && WasPreviousAuthorized() && !WasPreviousAuthorizedInSocial();
        }

        private bool WasPreviousAuthorizedInSocial()
        {
            return GamePrefs.GetBool("IsAuthenticatedPreviouslyInGoogleGames", false);
        }

        private bool WasPreviousAuthorized() => UnityEngine.PlayerPrefs.HasKey("IsAuthenticatedPreviouslyInGoogleGames");


        private bool IsSocialDataSet()
        {
            return socialDataHolder.IsSocialDataSet();
        }

        private void AuthorizeAsGuest()
        {
            metaServer.GenerateGuestUserData(GenerateGuestUserDataCallback);
        }

        private void GenerateGuestUserDataCallback(GuestUserData guestUserData)
        {
            if (guestUserData.IsSuccess)
            {
                SetSocialData(guestUserData.UserUid, guestUserData.UserName, true);
            }
            else
            {
                MetaServerResponseErrorActions(() => AuthorizeAsGuest());
            }
        }

        private void SetSocialData(string id, string userName, bool isGuestLogIn)
        {
            // Prefs are wiped before the new identity and the flag are written, so those writes
            // survive the wipe.
            PlayerPrefs.DeleteAll(); // need to remove all data
            // Runs before the holder is updated, so it compares against the previous id and name;
            // it logs only when both differ.
            LogDeviceLoginEventIfNeeded(id, userName, isGuestLogIn);
            socialDataHolder.SetSocialData(id, userName);
            // The flag is true after a social login and false after a guest login.
            SetWasAuthorizedPreviously(!isGuestLogIn);
            OnAuthorizationDataSaved?.Invoke();
        }

        private void LogDeviceLoginEventIfNeeded(string id, string userName, bool isGuestLogIn)
        {
            if (!String.Equals(socialDataHolder.Id, id) && !String.Equals(socialDataHolder.Name, userName))
            {
                analyticsSystem.LogDeviceLoginEvent(id, isGuestLogIn);
            }
        }

        private void MetaServerResponseErrorActions(Action callback)
        {
            signalBus.Fire(new MetaServerBadResponseSignal(callback));
        }

        private void ChangeIdAndUpdateSocialData()
        {
            ILocalUser localUser = UnityEngine.Social.localUser;
            // Passes the stored id together with the platform's current id and name.
            var process = UpdatePlayerUidProcess.Create(metaServer, socialDataHolder.Id, localUser.id, localUser.userName).AddListener(HoldOnProcessCompleteCallback);
            holdOnSystem.AddProcess(process);
        }

        private void UpdatePlayerUidCallback(bool isSuccess)
        {
            if (isSuccess)
            {
                ILocalUser localUser = UnityEngine.Social.localUser;
                SetSocialData(localUser.id, localUser.userName, false);
                // Achievements load only after the new identity is stored, because the load reads
                // the id and name from socialDataHolder.
                LoadPlayerAchievements();
            }
            else
            {
                MetaServerResponseErrorActions(ChangeIdAndUpdateSocialData);
            }
        }

        private void LoadPlayerAchievements()
        {
            var process = LoadPlayerAchievementsProcess.Create(metaServer, socialDataHolder.Id, socialDataHolder.Name).AddListener(HoldOnProcessCompleteCallback);
            holdOnSystem.AddProcess(process);
        }

        private void LoadPlayerAchievementsCallback(UserDataResponse userDataResponse)
        {
            if (userDataResponse.IsSuccess)
            {
                // Bonuses are updated only when the response carries them; achievements are passed
                // on as they are.
                if (userDataResponse.Bonuses != null)
                    bonusLoader.UpdateBonuses(userDataResponse.Bonuses);

                achievementLoader.UpdateAchievements(userDataResponse.Achievements, false);
            }
            else
            {
                MetaServerResponseErrorActions(LoadPlayerAchievements);
            }
        }

        private void SetWasAuthorizedPreviously(bool isAuthorized)
        {
            GamePrefs.SetBool("IsAuthenticatedPreviouslyInGoogleGames", isAuthorized);
        }

        private bool IsSocialDataDifferent()
        {
            ILocalUser localUser = UnityEngine.Social.localUser;
            return !String.Equals(localUser.id, socialDataHolder.Id) || !String.Equals(localUser.userName, socialDataHolder.Name);
        }

        private void HoldOnProcessCompleteCallback(IHoldOnProcess holdOnProcess)
        {
            // Processes of any other type are ignored.
            if (holdOnProcess is UpdatePlayerUidProcess)
            {
                UpdatePlayerUidCallback((holdOnProcess as UpdatePlayerUidProcess).IsUpdatePlayerUidSuccess);
            }
            else if (holdOnProcess is LoadPlayerAchievementsProcess)
            {
                LoadPlayerAchievementsCallback((holdOnProcess as LoadPlayerAchievementsProcess).UserDataResponse);
            }
        }

        #region GPGS

        private void SocialRegister_OnSignInSuccess(bool isSuccess)
        {
            // A failed sign-in does nothing here.
            if (isSuccess)
            {
                // An account that matches the stored one needs no server update and completes at
                // once.
                if (IsSocialDataDifferent())
                {
                    ChangeIdAndUpdateSocialData();
                }
                else
                {
                    OnAuthorizationDataSaved?.Invoke();
                }
            }
        }

        private void SocialRegister_OnSignOut()
        {
            AuthorizeAsGuest();
        }
        #endregion
    }

}
